// Part of the Unity stand-in: GameObject (components, active state, messages, Find).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	/// <summary>A named object in a scene, holding a Transform and components.</summary>
	public sealed class GameObject : Object {
		/// <summary>Every GameObject not destroyed, prefab templates included, in creation order.</summary>
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		/// <summary>The scene of a root object (null: a template, outside every scene).</summary>
		internal SceneData scene;
		internal bool active = true;

		public Transform transform { get; private set; }
		public string tag { get; set; } = "Untagged";
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, SceneManager.active) { }
		/// <summary>For the stand-in: scene null makes a template (a prefab) that gets no messages until copied.</summary>
		internal GameObject(string name, SceneData scene) {
			this.name = name;
			this.scene = scene;
			transform = new Transform();
			Attach(transform);
			all.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				Transform t = transform;
				for (; t.parent != null; t = t.parent)
					if (!t.gameObject.active) return false;
				GameObject r = t.gameObject;
				return r.active && !destroyed && r.scene != null && !r.scene.loading;
			}
		}

		public void SetActive(bool value) {
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			bool after = activeInHierarchy;
			if (after && !before) Activate(this);
			if (before && !after) Deactivate(this);
		}

		// --- components ---

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) c.Activated();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() {
			var r = new List<T>();
			foreach (Component c in components)
				if (c is T t) r.Add(t);
			return r.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>This object's and its descendants', depth first; inactive objects only if asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var r = new List<T>();
			Collect(r, includeInactive);
			return r.ToArray();
		}
		void Collect<T>(List<T> r, bool includeInactive) {
			if (!active && !includeInactive) return;
			r.AddRange(GetComponents<T>());
			foreach (Transform ch in transform.children) ch.gameObject.Collect(r, includeInactive);
		}

		// --- messages ---

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName, object value) {
			bool got = Deliver(methodName, value);
			foreach (Transform ch in transform.children.ToArray())
				got |= ch.gameObject.Broadcast(methodName, value);
			return got;
		}

		/// <summary>Calls the method on every script of this object, if the object is active.</summary>
		bool Deliver(string methodName, object value) {
			if (!activeInHierarchy || methodName == null) return false;
			bool got = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
					got |= Messages.Send(b, methodName, value);
			return got;
		}

		// --- life cycle ---

		/// <summary>The object has just become active in the hierarchy: Awake and OnEnable down the tree.</summary>
		internal static void Activate(GameObject g) {
			foreach (Component c in g.components.ToArray())
				if (!c.destroyed && g.activeInHierarchy) c.Activated();
			foreach (Transform ch in g.transform.children.ToArray())
				if (ch.gameObject.active && ch.gameObject.activeInHierarchy) Activate(ch.gameObject);
		}

		/// <summary>The object has just left the active hierarchy: OnDisable down the tree.</summary>
		internal static void Deactivate(GameObject g) {
			foreach (Component c in g.components.ToArray()) c.Deactivated();
			foreach (Transform ch in g.transform.children.ToArray())
				if (ch.gameObject.active) Deactivate(ch.gameObject);
		}

		internal override void DestroyNow() {
			if (destroyed) return;
			if (activeInHierarchy) Deactivate(this);
			transform.Detach();
			Kill(this);
		}

		static void Kill(GameObject g) {
			foreach (Component c in g.components.ToArray()) c.DestroyNow();
			foreach (Transform ch in g.transform.children.ToArray()) Kill(ch.gameObject);
			g.destroyed = true;
			all.Remove(g);
		}

		// --- search ---

		public static GameObject Find(string name) {
			// Only whole names are compared in this stub, so a name holding a '/' is never read as
			// a path down the hierarchy, as Unity does.
			foreach (GameObject g in all.ToArray())
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// A tag that was never defined gives an empty array in this stub, unlike Unity, which
			// throws an exception for it.
			return all.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}
}
