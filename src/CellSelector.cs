/*
 * Moves a selection marker to a new local position in three equal iTween phases: the cell fades
 * out, the object moves, and the cell fades back in. The caller's callback runs at the very end.
 * Each phase is started by the previous one's oncomplete message, so the chain relies on the
 * method names passed as strings.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class CellSelector : ObjBase {

    public GameObject cell;
    public GameObject pointer;

    private bool isMoving = false;
    private Vector3 posTo;
    private float moveTime = -1;
    private System.Action onComplete;


    public void MoveTo(Vector3 pos, float dt, System.Action onComplete) {
        this.onComplete = onComplete;
        isMoving = true;
        posTo = pos;
        // The total time is split into thirds; dt 0.9 gives 0.3 seconds per phase.
        moveTime = dt;
        iTween.FadeTo(cell, iTween.Hash("alpha", 0, "time", moveTime/3, "easetype", "linear",
                                        "oncompletetarget", gameObject, "oncomplete", "OnFadeDownComplete"));
    }
    private void OnFadeDownComplete() {
        iTween.MoveTo(gameObject, iTween.Hash("position", posTo, "time", moveTime/3, "islocal", true, "easetype", "linear",
                                        "oncompletetarget", gameObject, "oncomplete", "OnMoveComplete"));
    }
    private void OnMoveComplete() {
        iTween.FadeTo(cell, iTween.Hash("alpha", 1, "time", moveTime/3, "easetype", "linear",
                                        "oncompletetarget", gameObject, "oncomplete", "OnFadeUpComplete"));
    }
    private void OnFadeUpComplete() {
        if (onComplete != null)
            onComplete();
    }
}
