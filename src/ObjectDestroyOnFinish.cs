/*
 * Deletes this object once none of its AnimatedSprite, Animation or AudioSource is playing. The
 * first Update only sets started, so the object always lives at least one frame.
 */
using UnityEngine;

public class ObjectDestroyOnFinish : ObjBase {
	AnimatedSprite anime;
	bool started;

	// Use this for initialization
	void Start () {
		anime = GetComponent<AnimatedSprite>();		
		
	}

	bool isPlaying() {
		if (anime != null && anime.isPlaying()) {
			return true;
		}
		if (GetComponent<Animation>() != null && GetComponent<Animation>().isPlaying) {
			return true;
		}
		if (GetComponent<AudioSource>() != null && GetComponent<AudioSource>().isPlaying) {
			return true;
		}
		return false;
	}
	
	// Update is called once per frame
	void Update () {	
		if (started && !isPlaying()) {
			Delete();
		} else if (!started) {
			started = true;
		} else if (started && !isPlaying()) {
			Delete();
		}
	}
}
