using UnityEngine;

public class ObjectCompensator : ObjBase {
	public Vector3 rateXYZ = new Vector3(.5f, .5f, .5f);
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame this pulls the local rotation back against the world rotation, scaled by
		// rateXYZ per second.
		Vector3 rate = rateXYZ * Time.deltaTime;
		// transform.parent is dereferenced before the null test, so this component needs a parent.
		GameObject parent = transform.parent.gameObject;
		
		if (parent != null) {
			Quaternion q = transform.rotation;
			Quaternion q2 = transform.localRotation;
			transform.localRotation = new Quaternion(q2.x - q.x * rate.x, q2.y - q.y * rate.y, q2.z - q.z * rate.z, q.w);
		}
	}
}
