/*
 * Deletes this object on a tap, a touch or a finger drag. Input on the object itself comes through
 * the TouchObject callbacks, and with anyPlace set, input anywhere on screen is checked in
 * Update_This. Every path only sets toKill, and Update_This performs the Delete. NULL_VECTOR2
 * means no current touch or no recorded start point.
 */
using UnityEngine;

public class ObjectDestroyOn : TouchObject {
	public bool destroyOnTouch;
	public bool destroyOnTap;
	public bool anyPlace;
	
	public Vector2 destroyOnFingerMove = Vector2.zero;

	float lastTouchTime = -1;
	Vector2 lastTouchPlace = NULL_VECTOR2;

	bool toKill = false;

	override protected void onTapAction () {
		if (destroyOnTap) {
			toKill = true;
		}
	}

	override protected void onTouchAction() {
		if (destroyOnTouch) {
			toKill = true;
		} else if (destroyOnFingerMove.magnitude > 0) {
			if (lastTouchPlace == NULL_VECTOR2) {
				lastTouchPlace = TouchObject.getTouchPoint();
			}
			// The drag distance is measured from the point recorded on the first touch callback.
			// For example, a destroyOnFingerMove of (30, 40) needs a 50-unit move.
			if ((TouchObject.getTouchPoint() - lastTouchPlace).magnitude >= destroyOnFingerMove.magnitude) {
				toKill = true;
			}
		}
	}

	override protected void Update_This () {
		if (anyPlace) {
			if (destroyOnTouch && isGlobalTouch()) {
				toKill = true;
			}
			if (destroyOnTap || (destroyOnFingerMove.magnitude > 0)) {				
				Vector2 p = getTouchPoint();
				if (p != NULL_VECTOR2) {
					if (lastTouchTime < 0) {
						lastTouchTime = Time.time;					
					}
					if (lastTouchPlace == NULL_VECTOR2) {
						lastTouchPlace = p;
					}
					if (destroyOnFingerMove.magnitude > 0) {
						if ((p - lastTouchPlace).magnitude >= destroyOnFingerMove.magnitude) {
							toKill = true;
						}
					}
				} else {
					// In anyPlace mode a tap counts when a touch held for over half a second ends.
					// The recorded time and place are then cleared for the next touch.
					if (destroyOnTap && lastTouchTime >=0 && (Time.time - lastTouchTime > .5f)) {					
						toKill = true;
					}
					lastTouchTime = -1;					
					lastTouchPlace = NULL_VECTOR2;
				}
				
			}
		}
		if (toKill) {
			Delete();
		}
	}
}
