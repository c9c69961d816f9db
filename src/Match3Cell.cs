/*
 * Represents one board cell that holds at most one Match3Item and keeps the link both ways: the
 * cell's itemM3 field, the item's cell field, and the item's scene object parented under the cell
 * object. Queries about the item are forwarded to it and fall back to neutral answers (null,
 * false, NONE, 0) when the cell is empty. Burning first notifies the four orthogonal neighbours
 * through OnNearBurn, then burns the cell's own item, and gathers everything into one
 * Match3Result. Touch, slide and release events are relayed to the onTouch, onSlide and onRelease
 * delegates, and a selector child fades in and out with iTween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Match3Cell {
    public int id;
    public GameObject cell;
    public GameObject bg;
    public AudioClip audioLanding;
    /// <summary>
    /// Local offset given to an item's object when it is added: (0, 0, -1) relative to the cell
    /// object.
    /// </summary>
    public static Vector3 ITEM_PLACE = Vector3.back;
    public Match3Matrix matrix;
    public Action<Index> onTouch;
    public Action<int, Vector2> onSlide;
    public Action<Match3Result> onRelease;
    Match3Item itemM3;
    Color selectorColor;
    GameObject selector;
    /// <summary>
    /// Cached sprite size; zero marks it as not yet read.
    /// </summary>
    Vector2 size = Vector2.zero;

    public Match3Result TicStep() {
        if (itemM3 != null)
            return itemM3.TicStep();
        return null;
    }

    public void AddItem (GameObject obj) {
        ObjectMatch3Item om3 = obj.GetComponent<ObjectMatch3Item> ();
        // The Match3Item is created once per scene object and stored on its component, so adding
        // the same object again reuses it.
        if (om3.itemMatch3 == null) {
            om3.itemMatch3 = Match3Item.Create (om3.type, obj);
        }
        AddItem (om3.itemMatch3);
    }

    public void AddItem (Match3Item itemM3) {
        // An item held before is replaced without being detached, so its cell field keeps pointing
        // here.
        LinkItem (itemM3);
        if (itemM3 != null && itemM3.item != null) {
            itemM3.item.transform.localPosition = ITEM_PLACE;
        }
    }

    /// <summary>
    /// Unlike AddItem, leaves the local position of the item's object unchanged.
    /// </summary>
    public void LinkItem (Match3Item itemM3) {
        this.itemM3 = itemM3;
        if (itemM3 != null) {
            if (itemM3.item != null)
                itemM3.item.transform.parent = cell.transform;
            itemM3.cell = this;
        }
    }

    /// <summary>
    /// Breaks both links and unparents the object; returns the removed item, or null when the cell
    /// was empty.
    /// </summary>
    public Match3Item EjectItem () {
        Match3Item res = this.itemM3;
        if (itemM3 != null) {
            itemM3.cell = null;
            if (itemM3.item != null)
                itemM3.item.transform.parent = null;
            itemM3 = null;
        }
        return res;
    }

    public void DryItem () {
        if (itemM3 != null)
            itemM3.Dry ();
    }

    public Match3Result Burn () {
        // Neighbours are notified only when this cell's item can both move and burn; the item's
        // own OnBurn runs in either case.
        bool canBurn = IsItemMovable () && IsItemBurnable ();
        Match3Result res = new Match3Result ();
        if (canBurn) {
            Index i = GetIndex ();
            if (i != null) {
                // The four orthogonal neighbours; positions where GetCell yields no cell are
                // skipped.
                foreach (Index i2 in new List<Index> () {
                    new Index (i.i - 1, i.j),
                        new Index (i.i + 1, i.j),
                        new Index (i.i, i.j - 1),
                        new Index (i.i, i.j + 1)
                }) {
                    Match3Cell cell2 = matrix.GetCell (i2);
                    if (cell2 != null)
                        res.Add (cell2.OnNearBurn ());
                }
            }
        }
        res.Add (itemM3.OnBurn ());
        // An empty result is reported as null.
        if (res.Count > 0)
            return res;
        else
            return null;
    }

    public Match3Result OnNearBurn () {
        if (itemM3 != null)
            return itemM3.OnNearBurn ();
        return null;
    }

    public Match3Item GetItemMatch3 () {
        return this.itemM3;
    }

    public GameObject GetDry () {
        if (itemM3 != null)
            return itemM3.GetDry ();
        return null;
    }

    public Match3Item.Type GetItemType () {
        Match3Item m3item = GetItemMatch3 ();
        if (m3item != null) {
            return m3item.type;
        }
        return Match3Item.Type.NONE;
    }

    public int GetItemTypeInt () {
        if (itemM3 != null)
            return itemM3.GetItemTypeInt ();
        return 0;
    }

    public bool IsItemBurnable () {
        if (itemM3 != null)
            return itemM3.IsBurnable ();
        return false;
    }

    public bool IsItemMovable () {
        if (itemM3 != null)
            return itemM3.IsMovable ();
        return false;
    }

    public bool IsItemTouchable () {
        if (itemM3 != null)
            return itemM3.IsTouchable ();
        return false;
    }

    public bool IsItemCombinable () {
        if (itemM3 != null)
            return itemM3.IsCombinable ();
        return false;
    }

    public void Enabled (bool enabled) {
        if (itemM3 != null && itemM3.item != null) {
            Collider collider = itemM3.item.GetComponent<Collider> ();
            if (collider != null)
                collider.enabled = enabled;
        }
    }

    public void ItemGoBack () {
        if (itemM3 != null && itemM3.item != null) {
            itemM3.GoBack ();
        }
    }

    GameObject Bg () {
        // The "bg" child is looked up once by name and then cached.
        if (bg == null)
            bg = ObjBase.findWithNameDeep (cell, "bg");
        return bg;
    }

    public Vector2 GetSize () {
        // Size comes from the background sprite's rect in pixels; a sprite with a zero rect is
        // read again on every call.
        if (size == Vector2.zero) {
            Sprite sprite = Bg ().GetComponent<SpriteRenderer> ().sprite;
            size = new Vector2 () { x = sprite.rect.width, y = sprite.rect.height };
        }
        return size;
    }

    public Match3Action.BurnType GetBurnType () {
        if (itemM3 != null)
            return itemM3.GetBurnType ();
        return Match3Action.BurnType.NONE;
    }

    public void onItemTouch () {
        if (onTouch != null)
            onTouch (GetIndex ());
    }

    public void onItemRelease (Match3Result result) {
        if (onRelease != null)
            onRelease (result);
    }

    public void onItemSlide (int id, Vector2 dv) {
        if (onSlide != null)
            onSlide (id, dv);
    }

    public void StartPulseItem () {
        if (itemM3 != null && itemM3.item != null) {
            itemM3.item.GetComponent<ObjectMatch3Item> ().StartPulse ();
        }
    }

    public void StopPulseItem () {
        if (itemM3 != null && itemM3.item != null) {
            itemM3.item.GetComponent<ObjectMatch3Item> ().StopPulse ();
        }
    }

    public Index GetIndex () {
        // Null when the cell is not attached to a matrix.
        if (matrix != null)
            return matrix.GetCellIndex (this);
        return null;
    }

    GameObject getSelector () {
        if (selector == null) {
            selector = ObjBase.findWithNameDeep (cell, "selected");
            // The selector's original alpha is captured on first lookup and becomes the target
            // alpha whenever the selector is turned on.
            selectorColor = selector.GetComponent<Renderer> ().material.color;
        }
        return selector;
    }

    public void Select (bool enabled) {
        Select (enabled, 0.0f);
    }

    public void Select (bool enabled, float dt) {
        GameObject selector = getSelector ();
        // With a stored alpha of 0.6, turning on fades from 0 to 0.6 and turning off fades from
        // 0.6 to 0.
        float afrom = enabled ? 0 : selectorColor.a;
        float ato = enabled ? selectorColor.a : 0;
        // Stops any running fade on the selector so that a new one does not overlap it.
        iTween.Stop (selector, true);
        if (dt > 0.0f) {
            // Fading in activates the selector first so the fade is visible; fading out leaves it
            // active at alpha 0.
            if (enabled)
                selector.SetActive (enabled);
            ObjBase.SetAlpha (selector, afrom);
            iTween.FadeTo (selector, iTween.Hash ("alpha", ato, "time", dt, "easetype", "linear"));
        } else {
            // With no duration, state and alpha are set at once, and turning off also deactivates
            // the selector.
            selector.SetActive (enabled);
            ObjBase.SetAlpha (selector, ato);
        }
    }

    public override string ToString () {
        // Prints the item's numeric type, or N for an empty cell.
        if (itemM3 != null)
            return itemM3.GetItemTypeInt ().ToString ();
        return "N";
    }
}
