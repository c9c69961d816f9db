using UnityEngine;
using System;

public class ObjectCollider : ObjBase {

	public Action<GameObject> onCollision;

	float lastCollisionTime =-1;

	void OnCollisionEnter (Collision collision) {
		Debug.Log(collision.collider.name);
		if (!frozen) {
			if (onCollision != null ) {
				// Fires when not frozen and a listener is set, once a frame at most.
				if (lastCollisionTime < 0 || Time.time - lastCollisionTime > Time.deltaTime) {
					lastCollisionTime = Time.time;
					onCollision(collision.collider.gameObject);
				}
			}
		}		
	}
}
