// Part of the Unity stand-in: colliders, rigid bodies, joints and ray casts. Bodies carry their fields; a force changes
// the velocity, and nothing else is simulated.
using System;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public PhysicMaterial material;
	}

	public sealed class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The ray in the box's local space, against its faces (slab test); t is the world distance.</summary>
		internal bool Hit(Ray ray, out float t) {
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = Transform.Div(Quaternion.Inverse(transform.rotation) * ray.direction, transform.lossyScale);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
			for (int i = 0; i < 3; i++) {
				if (ds[i] == 0) {
					if (Math.Abs(os[i]) > hs[i]) { t = 0; return false; }
					continue;
				}
				float a = (-hs[i] - os[i]) / ds[i], b = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			t = Math.Max(near, 0);
			return near <= far && far >= 0;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public float distance;
		public Collider collider;
	}

	public static class Physics {
		/// <summary>The nearest enabled BoxCollider of an active object along the ray (other colliders are never hit).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
			hitInfo = new RaycastHit();
			bool got = false;
			foreach (GameObject g in GameObject.all.ToArray()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components) {
					float t;
					if (c is BoxCollider box && box.enabled && box.Hit(ray, out t) && t <= maxDistance && (!got || t < hitInfo.distance)) {
						hitInfo = new RaycastHit { distance = t, collider = box };
						got = true;
					}
				}
			}
			return got;
		}
	}

	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public sealed class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		bool sleeping;

		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		/// <summary>Wakes the body; a Force changes its velocity over one frame (nothing moves it).</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			sleeping = false;
			velocity += force / mass * Time.deltaTime;
		}
	}

	public class Joint : Component {
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
	}
	public sealed class HingeJoint : Joint { }
	public sealed class FixedJoint : Joint { }

	public sealed class PhysicMaterial : Object {
		public float staticFriction = 0.6f, dynamicFriction = 0.6f, bounciness;
	}

	public struct ContactPoint {
		public Vector3 normal { get; internal set; }
	}

	/// <summary>The setters are the host API: a test playing the physics' part fills the collision it delivers.</summary>
	public class Collision {
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; }
	}
}
