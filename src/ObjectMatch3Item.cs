using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The view of one board piece: takes the finger (touch, swipe to a neighbour, tap on a hero),
/// moves back to its cell, pulses, dries, drops out and plays a hero's attack.
/// </summary>
public class ObjectMatch3Item : TouchObject {

	public enum State { APPEAR, ATTACK }

	// A finger move longer than this is a swipe (the world is in screen pixels, a cell about 85).
	const float SWIPE_DIST = 30f;

	public Match3Item.Type type;
	public Match3Item itemMatch3;
	public GameObject dry;
	public AudioClip harvestAudio;
	public AudioClip dropOutAudio;
	public AudioClip audioAttack;
	public AudioClip audioAppear;

	bool touched = false;
	bool wasTouch = false;
	bool swiped = false;
	Vector2 touchStart;
	bool pulse = false;
	Vector3 pulseScale;
	float pulseStart;

	public static string GetSkin (Match3Item.Type type) {
		return type.ToString ().ToLower ();
	}

	public static GameObject GetItemProto (Match3Item.Type type) {
		return Resources.Load ("match3-items/" + GetSkin (type)) as GameObject;
	}

	public static GameObject GetItemIcon (Match3Item.Type type) {
		return GetItemProto (type);
	}

	override protected void Update_This () {
		if (pulse)
			transform.localScale = pulseScale * (1f + 0.15f * Mathf.Abs (Mathf.Sin ((Time.time - pulseStart) * 4f)));
		bool press = !wasTouch;
		wasTouch = isGlobalTouch ();
		if (wasTouch) {
			if (!touched) {
				// Only a finger that comes down on the item takes it.
				Collider col = GetComponent<Collider> ();
				if (press && col != null && col.enabled && itemMatch3 != null && itemMatch3.cell != null
					&& itemMatch3.IsTouchable () && isTouchID (gameObject.GetInstanceID ())) {
					touched = true;
					swiped = false;
					touchStart = getTouchPoint ();
					itemMatch3.cell.onItemTouch ();
				}
			} else if (!swiped) {
				Vector2 d = getTouchPoint () - touchStart;
				if (d.magnitude > SWIPE_DIST) {
					swiped = true;
					// Rows run top to bottom, so an upward finger is j - 1.
					if (Mathf.Abs (d.x) > Mathf.Abs (d.y))
						Swipe ((int)Mathf.Sign (d.x), 0);
					else
						Swipe (0, -(int)Mathf.Sign (d.y));
				}
			}
		} else if (touched) {
			touched = false;
			if (!swiped)
				Tap ();
		}
	}

	// A tap fires a hero where it stands; on any other item it ends the touch with nothing.
	void Tap () {
		Match3Cell cell = itemMatch3.cell;
		if (cell == null)
			return;
		if (itemMatch3.GetBurnType () != Match3Action.BurnType.NONE) {
			Match3Result res = new Match3Result ();
			res.AddItem (cell.EjectItem ());
			cell.onItemRelease (res);
		} else
			cell.onItemRelease (null);
	}

	void Swipe (int di, int dj) {
		Match3Cell cell = itemMatch3.cell;
		if (cell == null)
			return;
		Index from = cell.GetIndex ();
		Index to = new Index (from.i + di, from.j + dj);
		Match3Cell cell2 = cell.matrix.GetCell (to);
		if (cell2 == null || !cell.IsItemMovable () || !cell2.IsItemMovable () || !cell2.IsItemTouchable ()) {
			GoBack ();
			cell.onItemRelease (null);
			return;
		}
		cell.matrix.SwitchItems (from, to, false);
		cell.ItemGoBack ();
		cell2.ItemGoBack ();
		StartCoroutine (IESwitched (cell, cell2, from, to));
	}

	IEnumerator IESwitched (Match3Cell cell1, Match3Cell cell2, Index i1, Index i2) {
		yield return new WaitForSeconds (GameMatch3.ITEM_MOVE_TIME);
		Match3Result res = null;
		Match3Cell heroCell = null;
		Match3Cell otherCell = null;
		if (cell2.GetBurnType () != Match3Action.BurnType.NONE) {
			heroCell = cell2;
			otherCell = cell1;
		} else if (cell1.GetBurnType () != Match3Action.BurnType.NONE) {
			heroCell = cell1;
			otherCell = cell2;
		}
		if (heroCell != null && heroCell.GetBurnType () == Match3Action.BurnType.SAME && otherCell.IsItemCombinable ()) {
			// EZHIK fires back at the item it passed, as the auto-pilot fires, so that item's type burns.
			Index h = heroCell.GetIndex (), o = otherCell.GetIndex ();
			Match3Item hero = heroCell.EjectItem ();
			res = cell1.matrix.Burn (h.i, h.j, o.i - h.i, o.j - h.j, Match3Action.BurnType.SAME, false);
			hero.Activate (o.i - h.i, o.j - h.j, res.items, false);
		} else if (heroCell != null) {
			// A hero moved by the swap fires the way it moved: the item it passed is the origin the
			// burn direction is taken from, and is eaten with it.
			res = new Match3Result ();
			if (otherCell.IsItemBurnable ())
				res.AddItem (otherCell.EjectItem ());
			res.AddItem (heroCell.EjectItem ());
		} else {
			res = cell1.matrix.Burn (new Match3Cell[] { cell1, cell2 });
			if (res == null) {
				// Nothing burned: the pair goes back.
				cell1.matrix.SwitchItems (i1, i2, false);
				cell1.ItemGoBack ();
				cell2.ItemGoBack ();
				yield return new WaitForSeconds (GameMatch3.ITEM_MOVE_TIME);
			}
		}
		cell1.onItemRelease (res);
	}

	public void GoBack () {
		iTween.MoveTo (gameObject, iTween.Hash ("position", Match3Cell.ITEM_PLACE, "islocal", true,
			"time", GameMatch3.ITEM_MOVE_TIME, "easetype", "linear"));
	}

	public void StartPulse () {
		if (!pulse) {
			pulse = true;
			pulseScale = transform.localScale;
			pulseStart = Time.time;
		}
	}

	public void StopPulse () {
		if (pulse) {
			pulse = false;
			transform.localScale = pulseScale;
		}
	}

	public void Dry () {
		if (dry != null)
			dry.SetActive (true);
	}

	// A copy falls and fades in place of the item, which the caller deletes at once.
	public void DropOut () {
		StopPulse ();
		GameObject copy = (GameObject)Instantiate (gameObject, transform.position, transform.rotation);
		copy.transform.localScale = transform.lossyScale;
		Collider col = copy.GetComponent<Collider> ();
		if (col != null)
			col.enabled = false;
		iTween.MoveTo (copy, iTween.Hash ("position", transform.position + Vector3.down * 200f, "time", 0.5f, "easetype", "easeInExpo"));
		iTween.FadeTo (copy, iTween.Hash ("alpha", 0f, "time", 0.5f, "easetype", "linear"));
		Destroy (copy, 0.5f);
	}

	/// <summary>
	/// A fired hero: dir is its burn's direction in board steps (i right, j down); the hero runs two
	/// cells that way, fading, and is gone after the burn's second.
	/// </summary>
	public void Activate (Vector2 dir, List<Match3Item> items, bool extra) {
		StopPulse ();
		playAudio (audioAttack);
		Collider col = GetComponent<Collider> ();
		if (col != null)
			col.enabled = false;
		Vector3 to = transform.position + new Vector3 (dir.x, -dir.y, 0f) * 170f;
		iTween.MoveTo (gameObject, iTween.Hash ("position", to, "time", 0.8f, "easetype", "linear"));
		iTween.FadeTo (gameObject, iTween.Hash ("alpha", 0f, "time", 0.8f, "easetype", "linear"));
		Destroy (gameObject, 0.9f);
	}
}
