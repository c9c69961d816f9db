using UnityEngine;

/// <summary>
/// An object that answers the finger (or the mouse): touch while held on it, tap on release over it.
/// </summary>
public class TouchObject : ObjBase {

	public static readonly Vector2 NULL_VECTOR2 = new Vector2(-100000, -100000);

	public string onTapMessage = null;
	public System.Action onTapActionExtern = null;
	public System.Action<int> onTapActionExternId = null;

	private bool touched = false;

	protected override void Update() {
		checkTouch();
		base.Update();
	}

	/// <summary>
	/// Touch while the finger is over this object; a tap when it is released after that.
	/// </summary>
	void checkTouch() {
		if (isGlobalTouch()) {
			touched = isTouchID(gameObject.GetInstanceID());
			if (touched) {
				onTouchAction();
			}
		} else if (touched) {
			touched = false;
			onTapAction();
			SendMessage(onTapMessage);
			if (onTapActionExtern != null) {
				onTapActionExtern();
			}
			if (onTapActionExternId != null) {
				onTapActionExternId(gameObject.GetInstanceID());
			}
		}
	}

	protected virtual void onTouchAction() {
	}

	protected virtual void onTapAction() {
	}

	// Statics -------------------------

	/// <summary>
	/// The finger (first touch) or the pressed mouse in screen pixels; NULL_VECTOR2 when nothing touches.
	/// </summary>
	public static Vector2 getTouchPointScreen() {
		if (Input.touchCount > 0) {
			return Input.GetTouch(0).position;
		}
		if (Input.GetMouseButton(0)) {
			return Input.mousePosition;
		}
		return NULL_VECTOR2;
	}

	/// <summary>
	/// The touch point in the world; NULL_VECTOR2 when nothing touches.
	/// </summary>
	public static Vector2 getTouchPoint() {
		Vector2 p = getTouchPointScreen();
		if (p == NULL_VECTOR2 || Camera.main == null) {
			return NULL_VECTOR2;
		}
		return Camera.main.ScreenToWorldPoint(p);
	}

	public static bool isGlobalTouch() {
		return getTouchPointScreen() != NULL_VECTOR2;
	}

	/// <summary>
	/// Whether the nearest collider under the finger belongs to the object with this instance id.
	/// </summary>
	public static bool isTouchID(int id) {
		Vector2 p = getTouchPointScreen();
		if (p == NULL_VECTOR2 || Camera.main == null) {
			return false;
		}
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(p), out hit)) {
			return hit.collider.gameObject.GetInstanceID() == id;
		}
		return false;
	}

	/// <summary>
	/// World units per screen pixel of the main (orthographic) camera.
	/// </summary>
	static float worldPerPixel() {
		if (Camera.main == null) {
			return 1;
		}
		return 2 * Camera.main.orthographicSize / Screen.height;
	}

	public static Vector3 screenToWorld3(Vector3 v) {
		return v * worldPerPixel();
	}

	public static float screenToWorldX(float x) {
		return x * worldPerPixel();
	}

	public static float screenToWorldY(float y) {
		return y * worldPerPixel();
	}
}
