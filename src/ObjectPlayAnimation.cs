using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Plays the object's Animation, then hands the object to onComplete.
/// </summary>
public class ObjectPlayAnimation : MonoBehaviour {

	public void Play(Action<GameObject> onComplete) {
		StartCoroutine(PlayRoutine(onComplete));
	}

	IEnumerator PlayRoutine(Action<GameObject> onComplete) {
		Animation anim = GetComponent<Animation>();
		if (anim != null) {
			anim.Play();
		}
		yield return null;
		while (anim != null && anim.isPlaying) {
			yield return null;
		}
		if (onComplete != null) { onComplete(gameObject); }
	}
}
