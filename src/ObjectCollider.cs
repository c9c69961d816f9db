using UnityEngine;
using System;

public class ObjectCollider : ObjBase {

	public Action<GameObject> onCollision;

	float lastCollisionTime =-1;

	void OnCollisionEnter (Collision collision) {
		Debug.Log(collision.collider.name);
		if (!frozen) {
			if (onCollision != null ) {
				// Fires when not frozen and a listener is set. lastCollisionTime stays at -1 and
				// is never updated.
				if (lastCollisionTime < 0 && Time.time - lastCollisionTime > Time.deltaTime) {
					onCollision(collision.collider.gameObject);
				}
			}
		}		
	}
}
