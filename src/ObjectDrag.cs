/*
 * Lets the user drag this object within limits around its base position and, on release,
 * optionally animates it back with iTween. Start turns dragDXY or dragRect into offsets relative
 * to basePosition and blocks any axis with no range. Update_This starts a drag when the global
 * touch is on this object and moves it by the finger's offset from the first touch point, clamped
 * to the limits. On release it calls onReleaseAction, then sends onBackMessage and moves back.
 * onCompleteMove snaps to the base and calls onBackAction.
 */
using UnityEngine;

public class ObjectDrag : TouchObject {
	public Vector2 dragDXY = new Vector2(10000000000, 10000000000);
	public Rect dragRect = new Rect(0, 0, 0, 0);

	public System.Action<int> onReleaseAction;
	public System.Action<int> onBackAction;
	public bool randomStartPlace;
	public string onBackMessage;
	public bool backForceOn = true;

	bool isDrag = false;
	bool isBack = false;
	bool blockX = false;
	bool blockY = false;
	Vector3 lastPosition;
		

	Vector3 basePosition = NULL_VECTOR2;
	Vector2 firstTouchPos = NULL_VECTOR2;
	// Use this for initialization
	void Start () {
		if (dragRect.width > 0 || dragRect.height > 0) {
			// dragRect is given in parent space. Subtracting the start position makes it relative
			// to basePosition, which is that start position. Example: x 0 with a start x of 20
			// becomes -20.
			dragRect.x -= transform.localPosition.x;
			dragRect.y -= transform.localPosition.y;
			
		} 
		
		if (dragDXY.x != 0 || dragDXY.y != 0) {
			if (dragRect.width == 0 && dragRect.height == 0) {
				// Without a rect, dragDXY is a symmetric half-range. Example: (30, 0) allows x
				// within ±30 of base, and leaves a zero-height rect that blocks Y.
				dragRect.xMin = -dragDXY.x;
				dragRect.xMax = dragDXY.x;
				dragRect.yMin = -dragDXY.y;
				dragRect.yMax = dragDXY.y;
			}
		}
		if (dragDXY.x == 0 && dragRect.width == 0) {
			blockX = true;
		}
		if (dragDXY.y == 0 && dragRect.height == 0) {
			blockY = true;
		}

		Vector3 startPlace = Vector3.zero;
		if (randomStartPlace) {
			startPlace = new Vector3(Random.Range(dragRect.xMin, dragRect.xMax),
			                         Random.Range(dragRect.yMin, dragRect.yMax),
			                         0);
		}
		basePosition = transform.localPosition;
		transform.localPosition = basePosition + startPlace;
	}
	
	// Update is called once per frame
	override protected void Update_This () {
		if (!frozen) {
			if (isGlobalTouch()) {
				if (!isDrag) {
					if (isTouchID(gameObject.GetInstanceID()))
						isDrag = true;
				}
				
				if (isDrag && TouchObject.getTouchPointScreen() != NULL_VECTOR2) {
					Vector2 pos = getTouchPoint();
					if (firstTouchPos == NULL_VECTOR2) {
						firstTouchPos = pos;
						// The first touched frame only records the anchors, and the object starts
						// moving on the next frame.
						lastPosition = transform.localPosition;
					} else {
						
						// Example: lastPosition (0,0) with a first touch at (100,50) and the
						// finger now at (130,40) gives (30,-10) before clamping.
						Vector3 newPos = lastPosition + (Vector3) pos - (Vector3) firstTouchPos;
						if (blockX) {
							newPos.x = transform.localPosition.x;
						} else {
							newPos.x = Mathf.Max(basePosition.x + dragRect.xMin, newPos.x);
							newPos.x = Mathf.Min(basePosition.x + dragRect.xMax, newPos.x);
						}
						if (!blockY) {
							newPos.y = Mathf.Max(basePosition.y + dragRect.yMin, newPos.y);
							newPos.y = Mathf.Min(basePosition.y + dragRect.yMax, newPos.y);
						} else {
							newPos.y = transform.localPosition.y;	
						}
						transform.localPosition = newPos;
					} 
				} 				
			} else {
				if (isDrag) {					
					if (onReleaseAction != null) {
						onReleaseAction(gameObject.GetInstanceID());
					} 
					if (backForceOn) {
						SendMessage(onBackMessage);
						isBack = true;						
						MoveTo(basePosition);
					}
				}
				isDrag = false;
				firstTouchPos = NULL_VECTOR2;
			}
		}		
	} 

	void MoveTo(Vector3 pos) {
		iTween.MoveTo(gameObject, iTween.Hash("position", pos, "islocal", true, "time", .3f, "oncomplete", "onCompleteMove"));
	}

	void onCompleteMove() {
		transform.localPosition = basePosition;
		isBack = false;
		if (onBackAction != null) {
			onBackAction(gameObject.GetInstanceID());
		} 
	}

	public Vector3 getBasePosition () {
		return basePosition;
	}

	public void setBasePosition (Vector3 basePosition){
		this.basePosition = basePosition;
		// Animates only when more than 2 units from the new base and not dragging. During a drag,
		// the new base is used on release.
		if ((transform.localPosition - basePosition).magnitude > 2 && !isDrag) {
			MoveTo(basePosition);
		}
	}

	public bool IsDrag () {
		return isDrag;
	}

	public bool IsBack () {
		return isBack;
	}

	public void goToBasePosition (Vector3 basePosition){
		this.basePosition = basePosition;
		MoveTo(basePosition);
	}
	
	public void goToBasePosition() {
		MoveTo(basePosition);
	}
}
