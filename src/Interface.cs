/*
 * Runs a play-screen overlay with a pause button, a circular progress bar, three star sprites with
 * marker dots on that ring, and one-shot star effects. Awake finds child objects by name and
 * creates the effect copies hidden, so the other methods rely on it having run first. Only one
 * pause menu can be open at a time, and after Block none can open. SetStars swaps sprites, pulses
 * stars and plays the matching effect, while InitStars spaces the dots around the ring by
 * threshold value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Interface : ObjBase {
	
	private const string spr_star_full = "star-full.png";
	private const string spr_star_empty = "star-empty.png";

	public GameObject[] effectStarProtos;
	
	/// <summary>
	/// Starting at -1 means the first SetStars call, even with 0, always counts as a change.
	/// </summary>
	int lastStars = -1;
	
	private ProgressBarCircle progressCircle;
	private GameObject[] starDots;
	private SpriteTextureMap2D[] sprStars;
	
	private Menu menuPause;
	
	private ObjectPlayAnimation[] effectStars;
	
	private bool blocked;
	//--------------------------------------------
	private void Awake() {
		attachButtonAction("button-pause", onPause);
		//-----------------------------
		progressCircle = this.findWithNameDeep("PROGRESS-CIRCLE").GetComponent<ProgressBarCircle>();
		//--------------------------
		starDots = new GameObject[3];
		for (int i = 0; i < 3; ++i) {
			starDots[i] = this.findWithNameDeep("star-dot-" + (i + 1));
		}
		//----------------------------
		sprStars = new SpriteTextureMap2D[3];
		for (int i = 0; i < 3; ++i) {
			sprStars[i] = this.findWithNameDeep("star-" + (i + 1)).GetComponent<SpriteTextureMap2D>();
		}
		//--------------------------
		effectStars = new ObjectPlayAnimation[effectStarProtos.Length];
		for (int i = 0; i < effectStarProtos.Length; ++i) {
			GameObject go = Instantiate(effectStarProtos[i]);
			// Each copy sits at world z of -10 under this object and stays hidden until
			// PlayStarEffect shows it.
			go.transform.position = Vector3.back * 10.0f;
			go.transform.parent = this.transform;
			effectStars[i] = go.GetComponent<ObjectPlayAnimation>();
			if (effectStars[i] == null) {
				effectStars[i] = go.AddComponent<ObjectPlayAnimation>();
			}
			//-----------------
			go.SetActive(false);
		}
	}
	//----------------------------------
	public void onPause() {
		Debug.Log("-- pause --");
		// The onPauseClosed callback clears menuPause, which is what lets the menu open again.
		if (menuPause == null && !blocked) {
			menuPause = Menu.OpenPause(transform, onPauseClosed);
		}
	}
	//------------------------------
	private void onPauseClosed() {
		menuPause = null;
	}
	//------------------------
	public void Block() {
		blocked = true;
		// Nothing here resets blocked, so pausing stays off after this call.
		if (menuPause != null) {
			menuPause.Close();
			menuPause = null;
		}
	}
	//-------------------------
	protected void attachButtonAction(string objName, System.Action action) {
		GameObject go = this.findWithNameDeep(objName);
		// A missing object is ignored, and a null action hides the button instead of wiring it.
		if (go != null) {
			if (action != null) {
				go.SetActive(true);
				//--------------
				TouchObject touchObj = go.GetComponent<TouchObject>();
				if (touchObj == null) {
					touchObj = go.AddComponent<TouchObject>();
				}
				//--------------
				touchObj.onTapActionExtern = action;
			} else {
				go.SetActive(false);
			}
		}
	}
	//----------------------------------
	public void PlayStarEffect(int star) {
		// Star counts are 1-based, so 1 plays effect 0; a count of 0 gives index -1 and plays
		// nothing.
		int index = star - 1;
		if (effectStars != null && index < effectStars.Length && index >= 0) {
			effectStars[index].gameObject.SetActive(true);
			effectStars[index].Play(PlayStarEffectComplete);
		}
	}
	//----------------------------------------
	private void PlayStarEffectComplete(GameObject obj) {
		// Hiding the object when its animation ends lets the same effect play again later.
		if (obj != null) {
			obj.SetActive(false);
		}
	}
	//----------------
	public void SetProgressCircle(int valMax, int val) {
		progressCircle.Init(valMax, val, val.ToString());
	}
	//------------------------
	public void SetProgressCircle(int valMax, int val, string strVal) {
		progressCircle.Init(valMax, val, strVal);
	}
	//----------------------
	public void SetProgressCircle(int val, string strVal) {
		progressCircle.SetCount(val, strVal);
	}
	//------------------------
	public void SetProgressCircle(int val) {
		SetProgressCircle(val, val.ToString());
	}
	//-------------------------
	public void InitStars(float cooperVal, float silverVal, float goldVal) {
		InitStars(cooperVal, silverVal, goldVal, false);
	}
	//--------------------------
	public void InitStars(float cooperVal, float silverVal, float goldVal, bool cw) {
		List<float> vals = new List<float>(new float[] {cooperVal, silverVal, goldVal});
		// Sorting makes dot i take the i-th smallest threshold, so the largest value is a full
		// turn. For example, 10, 20 and 40 give turns of a quarter, a half and a whole.
		vals.Sort();
		float valMax = vals[vals.Count - 1];
		for (int i = 0; i < vals.Count; ++i) {
			float ang = (Mathf.PI * 2.0f) * vals[i] / valMax;
			// Angles start at the top of the ring, a quarter turn from the x axis. When cw is
			// true the angle is subtracted, so stars advance clockwise on screen, and when false
			// they advance counterclockwise.
			float angle = cw ? Mathf.PI * 0.5f - ang : ang + Mathf.PI * 0.5f;
			// The dot keeps its current distance from the ring centre and only moves to the new
			// angle.
			float dist = ((Vector2)starDots[i].transform.localPosition).magnitude;
			Vector3 localPos = new Vector3(dist * Mathf.Cos(angle), dist * Mathf.Sin(angle), starDots[i].transform.localPosition.z);
			starDots[i].transform.localPosition = localPos;
		}
	}
	//------------------
	private void Pulse(GameObject obj) {
		ObjectScale objScale = obj.GetComponent<ObjectScale>();
		// The pulse is set up only when the object has no ObjectScale yet; every call plays it.
		if (objScale == null) {
			objScale = obj.AddComponent<ObjectScale>();
			objScale.scaleTo = 3.0f;
			objScale.scaleTime = 0.5f;
			objScale.loop = false;
		}
		objScale.Play();
	}
	//--------------------
	public void SetStars(int stars) {
		// Calling again with the same count changes nothing and replays no effect.
		if (stars != lastStars) {
			lastStars = stars;
			//===
			PlayStarEffect(stars);
			//===
			for (int i = 0; i < 3; ++i) {
				if (i + 1 <= stars) {
					// Only stars that were not already full pulse. Stars above the count are set
					// to empty on every change.
					if (sprStars[i].getPictureName() != spr_star_full) {
						sprStars[i].setPictureName(spr_star_full);
						Pulse(sprStars[i].gameObject);
					}
				} else {
					sprStars[i].setPictureName(spr_star_empty);
				}
			}
		}
	}
}
