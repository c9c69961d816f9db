/*
 * Replays an effect on demand. Activate restores full alpha, then rewinds and plays the attached
 * Animation's clip if there is one. It optionally fades to transparent over the clip length, or
 * over 0.5 seconds without an Animation, and plays onActivateAudio.
 */
using UnityEngine;

public class SFX : ObjBase {

	public bool fade;
	public iTween.EaseType fadeEaseType = iTween.EaseType.easeInExpo;
	public AudioClip onActivateAudio;
	Animation anime = null;
	
	
	Animation getAnime() {
		if (anime == null) {
			anime = gameObject.GetComponent<Animation>();
		}
		return anime;
	}
	

	public void Activate() {
		// show
		float animationTime = 0.5f;
		SetAlpha (1.0f);
		
		Animation anime = getAnime ();
		if (anime != null) {
			// ---- hardcode ----
			animationTime = anime.clip.length;
			
			AnimationState animeState = anime[anime.clip.name];
			animeState.time = 0.0f;
			anime.Play();
		}
		
		// fade
		if (fade) {
			iTween.FadeTo(gameObject, iTween.Hash( "alpha", 0, "time", animationTime, "easetype", fadeEaseType ));
		}

		// sound
		playAudio(onActivateAudio);
	}
	
}
