/*
 * Fills the level start or end panel with a title, info text, result, stars, award icons and an
 * optional buy-extra-steps button, then plays a voice clip. Both public Init variants funnel into
 * the six-argument Init, and InitFail adds the buy callback after it. setAward shows only the
 * awards present and spreads them evenly across the horizontal range of the three award slots,
 * which calcAwardRange measures once. Go lowers the sound manager's volume while the clip plays,
 * and Update_This restores it when the audio source stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuStartEndGame : Menu {

	public GameObject awardIngame;
	public GameObject awardSpecial;
	public GameObject awardPerson;
	public GameObject awardNoText;
	
	AudioClip audioClip;
	bool audioClipPlaying;
	GameObject buttonReplay;
	Rect awardRange;		
	public int textMaxWidth = 20;
	System.Action onBuySteps;

	protected override void init()
	{
	}	

	void calcAwardRange()
	{
		// A zero width marks the range as not yet measured, so slots already moved by setAward are
		// not measured again. If all three slots share one x, the width stays zero and the range
		// is measured on every call.
		if (awardRange.width == 0) {
			if (awardIngame != null && awardPerson != null && awardSpecial != null) {
				var positions = new Vector3[] { awardIngame.transform.localPosition, 
					awardSpecial.transform.localPosition,
					awardPerson.transform.localPosition,
				};
				// Starts from a zero-size rect at the first slot and widens it along x only; the y
				// of the range is never used.
				awardRange = new Rect (positions [0], Vector2.zero);
				foreach (var item in positions) {
					if (item.x > awardRange.xMax) {
						awardRange.xMax = item.x;
					}
					if (item.x < awardRange.xMin) {
						awardRange.xMin = item.x;
					}
				}
			}
		}
	}
	
	public void Init(string title, string text, string audioName)
	{
		Init(title, null, text, audioName, 0, null);
	}

	public void InitFail(string title, string text, string audioName, System.Action onBuySteps)
	{
		Init(title, null, text, audioName, 0, null);
		this.onBuySteps = onBuySteps;
		setBuyButton();
	}

	public void Init(string title, string txtResult, string text, string audioName, int stars, RecordAward award)
	{
		if (title != null) {
			SetText ("txt-title", PUBLIC.formatString (title, 25));
		}
		
		SetText ("txt-info", PUBLIC.formatString (text, textMaxWidth));
		SetText ("txt-result", txtResult);	
		
		audioClip = Resources.Load ("sounds/" + audioName) as AudioClip;		
		
		if (buttonReplay == null) {
			buttonReplay = findWithNameDeep ("button-replay");
		}
		if (buttonReplay != null) {
			// Replay is offered only below three stars.
			if (stars >= 3) {
				buttonReplay.SetActive (false);
			} else {
				buttonReplay.SetActive (true);
			}
		}
		
		setStars (stars);	
		setAward (award);
	}

	void setBuyButton()
	{
		var buttonObj = findWithNameDeep("button-buy");
		SetText(buttonObj, "txt-count", BALLANCE.EXTRA_STEPS_COUNT.ToString());
		SetText(buttonObj, "txt-cost", BALLANCE.EXTRA_STEPS_COST.ToString());
		attachTapAction(buttonObj, OnButtonBuy);
	}

	void setAward (RecordAward award)
	{
		List<GameObject> awards = new List<GameObject> ();
		if (award != null) {
			calcAwardRange ();
			
			if (award.money != null) {
				if (award.money.ingame > 0) {
					awardIngame.SetActive (true);
					SetText (awardIngame, "txt", award.money.ingame.ToString ());
					awards.Add (awardIngame);
				} else {
					awardIngame.SetActive (false);
				}
				if (award.money.special > 0) {
					awardSpecial.SetActive (true);
					SetText (awardSpecial, "txt", award.money.special.ToString ());
					awards.Add (awardSpecial);
				} else {
					awardSpecial.SetActive (false);
				}
			} else {
				awardIngame.SetActive (false);
				awardSpecial.SetActive (false);
			}
			if (award.person != Match3Item.Type.NONE) {
				Debug.Log ("--- award: " + award.person);
				Vector3 position = Vector3.zero;
				awardPerson.SetActive (true);
				// The first child of awardPerson is a placeholder. Its local position is kept, it
				// is deleted, and the skin prototype for the awarded type is instantiated in its
				// place; with no child, nothing is replaced.
				if (awardPerson.transform.childCount > 0) {
					var proto = awardPerson.transform.GetChild (0).gameObject;
					position = proto.transform.localPosition;
					ObjBase.Delete (proto);
					
					var skinProto = Match3Item.GetSkinProto (award.person);
					var skinObj = Instantiate (skinProto);
					skinObj.transform.parent = awardPerson.transform;
					skinObj.transform.localPosition = position;				
				}
				awards.Add (awardPerson);
			} else {
				awardPerson.SetActive (false);
			}
			if (awards.Count > 0) {
				if (awardNoText != null) {
					awardNoText.SetActive (false);
				}
				// Awards are placed half the range width apart and centred on the range. With slot
				// x values -2, 0 and 2 (width 4, step 2), two awards go to -1 and 1, three go to
				// -2, 0 and 2, and one goes to 0.
				int count = awards.Count;
				float step = awardRange.width / 2;
				float posInc = (count / 2.0f - 0.5f);
				float posStart = (awardRange.xMin + awardRange.xMax) / 2 - step * posInc;
				for (int i = 0; i < awards.Count; i++) {
					Vector3 pos = awards [i].transform.localPosition;
					pos.x = posStart + step * i;
					awards [i].transform.localPosition = pos;
				}
			} else if (awardNoText != null) {
				awardNoText.SetActive (true);
			}
		} else {
			if (awardIngame != null) {
				awardIngame.SetActive (false);
			}			
			if (awardSpecial != null) {
				awardSpecial.SetActive (false);
			}
			if (awardPerson != null) {
				awardPerson.SetActive (false);
			}
		}
	}

	void setStars (int stars)
	{
		for (int i=0; i<3; i++) {
			GameObject star = this.findWithNameDeep ("star-" + (i + 1));
			if (star != null) {
				SpriteTextureMap2D starSprite = star.GetComponent<SpriteTextureMap2D> ();
				if (starSprite != null) {
					var pictName = "star-full.png";
					if (i + 1 > stars) {
						pictName = "star-empty.png";
					}
					starSprite.setPictureName (pictName);
				}					
			}
		}		
	}

	void OnButtonBuy()
	{
		var moneyOwn = ACCOUNT.GetMoney();
		int price = BALLANCE.EXTRA_STEPS_COST;
		// dingame is the shortfall: a price of 50 with 30 owned gives 20, which opens the no-money
		// menu for 20. At 0 or less there is enough, and onBuySteps is stored in onKillAction
		// before closing; no money is deducted here.
		var dingame = price - moneyOwn.ingame;
		if (dingame <= 0) {
			onKillAction = onBuySteps;					
			Close ();
		} else {
			OnNoMoney(dingame);
		}
	}

	void OnNoMoney(int dingame)
	{
		Money money = new Money ();
		// Only the ingame amount is set, and the other amounts keep their default of zero.
		money.ingame = dingame;
		Menu.OpenNoMoney (money);
	}
	
	protected override void Go ()
	{			
		if (audioClip != null) {
			// The volume drops to 0.2 while the clip plays, and audioClipPlaying tells Update_This
			// to restore full volume.
			SoundManager.MANAGER.setVolume(0.2f);
			audioClipPlaying = true;
			playAudio(audioClip);
		}		
	}

	protected override void Update_This()
	{		
		// Volume is restored once, on the first frame the audio source is no longer playing.
		if (audioClipPlaying && audioClip != null && GetAudioSource()!=null && !GetAudioSource().isPlaying) {
			audioClipPlaying = false;
			SoundManager.MANAGER.setVolume(1);
		}
	}

}
