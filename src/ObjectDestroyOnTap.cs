/*
 * Deletes this object after a tap, or after a touch when destroyOnTouch is set. It can first move
 * by outFly and fade toward fadeTo over delayKill seconds using iTween. PrepareToKill takes one
 * path. With a move, the move's oncomplete calls ToKill. Otherwise, with a fade, the fade's
 * oncomplete calls it. Otherwise a delayKill coroutine or a direct call triggers it. ToKill only
 * sets a flag, and Update_This deletes once any AudioSource is silent.
 */
using System.Collections;
using UnityEngine;

public class ObjectDestroyOnTap : TouchObject {
	public Vector3 outFly = Vector3.zero;
	public bool destroyOnTouch;
	public float delayKill;
	public float fadeTo = 1f;

	bool toKill = false;

	override protected void Update_This () {
		if (toKill) {
			if (GetComponent<AudioSource>() == null || !GetComponent<AudioSource>().isPlaying) {
				Delete();
			}
		}
	}

	override protected void onTouchAction() {
		if (destroyOnTouch) {			
			PrepareToKill();
		} 		
	}

	override protected void onTapAction() {		
		PrepareToKill();
	}

	void PrepareToKill() {
		if (outFly.magnitude > 0) {
			Vector3 pos = transform.localPosition + outFly;
			iTween.MoveTo(gameObject, iTween.Hash("position", pos,  "time", delayKill, "islocal", true, "easetype", "linear", "oncomplete", "ToKill"));
			if (fadeTo < 1) {
				iTween.FadeTo(gameObject, iTween.Hash("alpha", fadeTo,"time", delayKill, "islocal", true, "easetype", "linear"));
			}
		} else if (fadeTo < 1) {
			iTween.FadeTo(gameObject, iTween.Hash("alpha", fadeTo,"time", delayKill, "islocal", true, "easetype", "linear", "oncomplete", "ToKill"));
		} else if (delayKill > 0) {
			StartCoroutine(IEToKill(delayKill));
		} else {
			ToKill();
		}
	}

	IEnumerator IEToKill(float delay) {
		yield return new WaitForSeconds(delay);		
		ToKill();
	}

	void ToKill() {
		toKill = true;
	}
}
