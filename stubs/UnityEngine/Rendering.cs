// Part of the Unity stand-in: cameras, renderers, materials, textures and sprites. Nothing is drawn.
using System;

namespace UnityEngine {

	/// <summary>An orthographic camera: screen points map to its view box (height 2 * orthographicSize).</summary>
	public sealed class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main {
			get {
				foreach (GameObject g in GameObject.all)
					if (g.tag == "MainCamera" && g.activeInHierarchy) {
						Camera c = g.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public static void SetupCurrent(Camera cur) { }

		Vector3 HalfView() { return new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize, 1); }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 h = HalfView();
			var local = new Vector3((p.x / Screen.width * 2 - 1) * h.x, (p.y / Screen.height * 2 - 1) * h.y, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 h = HalfView(), l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / h.x + 1) / 2 * Screen.width, (l.y / h.y + 1) / 2 * Screen.height, l.z);
		}

		public Ray ScreenPointToRay(Vector3 p) {
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
		}
	}

	public class Renderer : Component {
		Material shared;
		[NonSerialized] bool own;

		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
		/// <summary>As in Unity: the first read makes this renderer its own copy of the shared material.</summary>
		public Material material {
			get {
				if (!own && shared != null) {
					shared = (Material)Instantiate(shared);
					shared.name = shared.name.Replace("(Clone)", " (Instance)");
				}
				own = true;
				return shared;
			}
			set { shared = value; own = true; }
		}
	}

	public sealed class MeshRenderer : Renderer { }
	public sealed class MeshFilter : Component {
		public Mesh mesh;
	}

	public sealed class Mesh : Object {
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
	}

	public sealed class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class Sprite : Object {
		public Rect rect { get; internal set; }
	}

	public class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;
		internal Material() { }
		/// <summary>Only the main texture is kept.</summary>
		public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; }
	}

	public class Texture : Object {
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public sealed class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
