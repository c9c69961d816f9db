using UnityEngine;

/// <summary>
/// A sprite showing one picture of an atlas (the atlas named like the renderer's material): a quad
/// mesh of the picture's size with the picture's frame as its UVs.
/// </summary>
public class SpriteTextureMap2D : MonoBehaviour {
	public string pictureName;
	Vector2 size;
	Rect uv = new Rect(0, 0, 1, 1);
	bool sized;

	void Start() {
		if (!sized && pictureName != null && pictureName.Length > 0) { setPictureName(pictureName); }
	}

	/// <summary>
	/// Shows the picture at its sprite size from the atlas.
	/// </summary>
	public void setPictureName(string name) {
		pictureName = name;
		Material mat = GetComponent<Renderer>().sharedMaterial;
		TextureMapPlist atlas = ResourceManager.getAtlas(mat.name);
		TextureMapItem item = atlas.getItem(name);
		if (item == null) {
			Debug.LogWarning("SpriteTextureMap2D: no picture " + name + " in " + atlas.getPlistFileName());
			return;
		}
		// Plist frames count y from the top of the texture, UVs from the bottom.
		Texture tex = mat.mainTexture;
		Rect f = item.frame;
		uv = new Rect(f.x / tex.width, 1 - (f.y + f.height) / tex.height, f.width / tex.width, f.height / tex.height);
		setSize(item.spriteSize);
	}

	public string getPictureName() {
		return pictureName;
	}

	public Vector2 getSize() {
		return size;
	}

	/// <summary>
	/// Rebuilds the quad centred on the object at this size.
	/// </summary>
	public void setSize(Vector2 newSize) {
		size = newSize;
		sized = true;
		float w = size.x / 2, h = size.y / 2;
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0), new Vector3(w, -h, 0) };
		mesh.uv = new Vector2[] { new Vector2(uv.xMin, uv.yMin), new Vector2(uv.xMin, uv.yMax), new Vector2(uv.xMax, uv.yMax), new Vector2(uv.xMax, uv.yMin) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		GetComponent<MeshFilter>().mesh = mesh;
	}
}
