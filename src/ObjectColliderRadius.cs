/*
 * Calls onCollision with this object when the object named targetName comes within radius,
 * ignoring Z when is2D is set. isCollided makes the call fire once per entry. It resets when the
 * target leaves or this object is re-enabled. The name lookup repeats each frame until the target
 * is found.
 */
using UnityEngine;
using System;

public class ObjectColliderRadius : ObjBase {

	public Action<GameObject> onCollision;
	public float radius = 100;
	public string targetName;
	public bool is2D = true;
	bool isCollided = false;
	GameObject target;

	// Update is called once per frame
	void Update () {
		if (target == null) {
			target = GameObject.Find(targetName);
		} 
		if (target != null) {
			Vector3 delta = target.transform.position - transform.position;
			if (is2D) { delta.z = 0f;}
			if (delta.magnitude <= radius) {			
				if (!isCollided) {
					if (onCollision != null) {
						onCollision(this.gameObject);
					}
				}
				isCollided = true;
			} else {
				isCollided = false;
			}
		}
	}

	void OnEnable() {
		isCollided = false;
	}
}
