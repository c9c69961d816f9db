using UnityEngine;

/// <summary>
/// Shows the atlas pictures in frames one after another at fps, once.
/// </summary>
public class AnimatedSprite : MonoBehaviour {
	public string[] frames;
	public float fps = 15;

	float time;
	bool playing = true;

	void Update() {
		if (!playing || frames == null || frames.Length == 0) { playing = false; return; }
		time += Time.deltaTime;
		int f = (int)(time * fps);
		if (f >= frames.Length) { playing = false; return; }
		SpriteTextureMap2D spr = GetComponent<SpriteTextureMap2D>();
		if (spr != null && spr.getPictureName() != frames[f]) { spr.setPictureName(frames[f]); }
	}

	public bool isPlaying() {
		return playing;
	}
}
