using UnityEngine;

/// <summary>
/// A sprite showing its material's whole texture; its size starts as the texture's.
/// </summary>
public class Sprite2D : MonoBehaviour {
	public Vector2 Size;

	void Awake() {
		Renderer r = GetComponent<Renderer>();
		if (Size == Vector2.zero && r != null && r.sharedMaterial != null && r.sharedMaterial.mainTexture != null) {
			Size = new Vector2(r.sharedMaterial.mainTexture.width, r.sharedMaterial.mainTexture.height);
		}
	}

	public Vector2 getSize() {
		return Size;
	}

	public void setSize(Vector2 newSize) {
		Size = newSize;
	}
}
