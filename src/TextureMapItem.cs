using UnityEngine;

/// <summary>
/// One picture of an atlas: its frame rectangle in the texture and its full sprite size.
/// </summary>
public class TextureMapItem {
	public Rect frame;
	public Vector2 spriteSize;

	public Vector2 GetTextureSize() {
		return new Vector2(frame.width, frame.height);
	}
}
