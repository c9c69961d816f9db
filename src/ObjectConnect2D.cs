/*
 * Each frame, rotates and stretches this object so its axis spans from its own position to the
 * object named objTargetName, in the XY plane. The sprite length along axis, read once at Start,
 * is the base size. Example: with size 50 and a distance of 200, the X scale becomes four times
 * its starting value.
 */
using UnityEngine;

public class ObjectConnect2D : ObjBase {
	public string objTargetName;
	public Vector2 axis = Vector2.right;
	
	GameObject objTarget;
	float size;
	Vector3 scale = Vector3.one;
	
	// Use this for initialization
	void Start () {	
		scale = transform.localScale;
		objTarget = GameObject.Find(objTargetName);		
		size = getSize();		
		Connect();		
	}

	float getSize () {
		float res = 1f;
		Sprite2D sprite = GetComponent<Sprite2D>();
		
		if (sprite != null) {
			if (axis.x != 0) {
				res = sprite.getSize().x;
			} else {
				res = sprite.getSize().y;
			}
		}		
		return res;
	}

	void Connect () {
		// SignedAngle is counterclockwise in degrees. Negating it and rotating about Vector3.back
		// turns axis toward the target.
		float angle = -Vector2.SignedAngle(axis, ((Vector2) objTarget.transform.position) - ((Vector2) transform.position));
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.back);
		
		float dist = (((Vector2)(objTarget.transform.position - transform.position)).magnitude);
		transform.localScale = new Vector3(scale.x * dist / size, scale.y, scale.z);
	}

	// Update is called once per frame
	void Update () {
		Connect();
	}
}
