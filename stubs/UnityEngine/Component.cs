// Part of the Unity stand-in: Component and Behaviour.
using System;

namespace UnityEngine {

	/// <summary>A part attached to a GameObject.</summary>
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, parameter, options); }

		/// <summary>The object became active in the hierarchy (or this was added to an active one).</summary>
		internal virtual void Activated() { }
		/// <summary>The object left the active hierarchy.</summary>
		internal virtual void Deactivated() { }

		internal override void DestroyNow() {
			if (destroyed) return;
			Deactivated();
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	/// <summary>A component that can be enabled and disabled.</summary>
	public class Behaviour : Component {
		internal bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (!gameObject.activeInHierarchy) return;
				if (value) Activated(); else Deactivated();
			}
		}
	}
}
