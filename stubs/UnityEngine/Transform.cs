// Part of the Unity stand-in: Transform (hierarchy, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>Position, rotation and scale of an object, composed through its parents.</summary>
	public sealed class Transform : Component, IEnumerable {
		Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		Quaternion localRot = Quaternion.identity;
		/// <summary>As in Unity, a rotation set is normalized (scripts may build one from raw components).</summary>
		public Quaternion localRotation {
			get { return localRot; }
			set { float m = (float)System.Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w); localRot = m > 0 ? new Quaternion(value.x / m, value.y / m, value.z / m, value.w / m) : Quaternion.identity; }
		}
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>The children, as they stand when the loop starts.</summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == parentT) return;
			GameObject go = gameObject;
			bool before = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			var scene = root.gameObject.scene;
			Detach();
			parentT = p;
			if (p != null) p.children.Add(this);
			else go.scene = scene;
			if (worldPositionStays) {
				localPosition = p == null ? pos : p.InverseTransformPoint(pos);
				localRotation = p == null ? rot : Quaternion.Inverse(p.rotation) * rot;
				localScale = p == null ? scale : Div(scale, p.lossyScale);
			}
			bool after = go.activeInHierarchy;
			if (after && !before) GameObject.Activate(go);
			if (before && !after) GameObject.Deactivate(go);
		}

		internal void Detach() {
			if (parentT != null) parentT.children.Remove(this);
			parentT = null;
		}

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }

		/// <summary>Rotates by angle degrees about axis, in local space.</summary>
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		/// <summary>Component division; a zero scale gives zero, not infinity.</summary>
		internal static Vector3 Div(Vector3 a, Vector3 s) {
			return new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);
		}
	}
}
