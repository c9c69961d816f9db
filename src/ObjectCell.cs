/*
 * A level-select cell that shows its level's one-based number, a selected or default background
 * and the stars earned, and passes the level id to a callback on tap. Init, Select and UnSelect
 * only store state and set toRedraw. Redraw applies that state, and OnEnable calls it when
 * toRedraw is set. A level is open when it is the first level or the previous level has at least
 * one star. Closed cells are dimmed and lose their collider, so taps on them do nothing.
 */
using UnityEngine;
using System;

public class ObjectCell : TouchObject {

	public Sprite cellSelected;
	public Sprite starOff;

	public GameObject cellObject;
	public GameObject txtObject;
	public GameObject[] starsObjects;

	private System.Action<string> onCellTap;
	RecordLevel level;
	ObjectText txt;
	SpriteRenderer[] stars;
	SpriteRenderer cell;
	/// <summary>
	/// cellDefault and starOn are taken from the renderers' sprites on the first Redraw, so the
	/// prefab's starting sprites become the unselected cell and the lit star.
	/// </summary>
	Sprite cellDefault;
	Sprite starOn;
	bool toRedraw = false;
	bool selected = false;
	public void  Init (RecordLevel level, System.Action<string> onCellTap) {
		this.level = level;
		this.onCellTap = onCellTap;
		this.toRedraw = true;
	}

	public void Select() {
		this.selected = true;
		this.toRedraw = true;
	}
	
	public void UnSelect() {
		this.selected = false;
		this.toRedraw = true;
	}

	public RecordLevel GetLevel () {
		return this.level;
	}

	/// <summary>
	/// Requires Init to have set level, and needs the text and cell objects assigned, because txt
	/// and cell are used without null checks. Example: at levelIndex 2, when the level at index 1
	/// has 0 stars, the cell is closed: all stars are hidden, alpha is 0.3 and the collider is
	/// disabled.
	/// </summary>
	public void Redraw() {
		this.toRedraw = false;
		if (txt == null && txtObject != null) {
			txt = txtObject.GetComponent<ObjectText>();
		} 
		if (cell == null && cellObject != null) {
			cell = cellObject.GetComponent<SpriteRenderer>();
			cellDefault = cell.sprite;
		}
		if (this.stars == null && starsObjects != null) {
			this.stars = new SpriteRenderer[starsObjects.Length];
			for(int i = 0; i < starsObjects.Length; i ++) {
				this.stars[i] = starsObjects[i].GetComponent<SpriteRenderer>();
				if (i == 0) {
					this.starOn = this.stars[i].sprite;
				} 
			}
		}
		
		int levelIndex = LEVELS.GetLevelIndex(level.id);
		txt.setTextAll((levelIndex + 1).ToString());
		txt.redraw();

		if (selected) {
			if (cell.sprite != cellSelected) {
				cell.sprite = cellSelected;
			} 
		} else {
			if (cell.sprite != cellDefault) {
				cell.sprite = cellDefault;
			}
		}
		
		int starsEarned = ACCOUNT.GetStars(level.id);
		
		bool isOpened = false;
		if (levelIndex > 0) {
			RecordLevel prevLvl = LEVELS.GetLevel(levelIndex-1);			
			if ((prevLvl != null) && (ACCOUNT.GetStars(prevLvl.id) > 0)) {
				isOpened = true;
			}
		} else {
			isOpened = true;
		}
		

		if (isOpened) {
			for(int i = 0; i < this.stars.Length; i ++) {
				// With 2 stars earned on three star objects, stars 0 and 1 get starOn and star 2
				// gets starOff. An open level with 0 stars hides every star.
				if (starsEarned > 0) {
					this.stars[i].gameObject.SetActive(true);
					if (i < starsEarned) {
						if (this.stars[i].sprite != this.starOn) {
							this.stars[i].sprite = this.starOn;
						}
					} else {
						if (this.stars[i].sprite != this.starOff) {
							this.stars[i].sprite = this.starOff;
						}
					}
				} else {
					this.stars[i].gameObject.SetActive(false);
				}
			}
			this.SetAlpha(1.0f);
			GetComponent<Collider>().enabled = true;
		} else {
			for(int i = 0; i < this.stars.Length; i ++) {
				this.stars[i].gameObject.SetActive(false);
			}
			this.SetAlpha(0.3f);
			GetComponent<Collider>().enabled = false;
		}
	}

	void OnEnable() {
		if (this.toRedraw) {
			this.Redraw();
		}
	}


	override protected void onTapAction() {
		if (onCellTap != null && level != null) {				
			onCellTap(level.id);
		}
	}
}
