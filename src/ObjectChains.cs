/*
 * Builds a hanging chain of physics links below this object during Awake, then hangs the object's
 * last scene child from its end. Each link is a Resources prefab placed chainDistance below the
 * previous one and parented to it, alternating between the two prefab names. Each link's Rigidbody
 * may only move in the XY plane and only turn about Z, and the first link is also pinned in place.
 * The previous link's HingeJoint, when present, is connected to each new link. AttachCoreObject
 * then positions the core and hooks it to the last link's hinge. Awake calls initChains, not the
 * FixedJoint path in initChains2.
 */
using System.Collections;
using UnityEngine;

public class ObjectChains : ObjBase {
	public int chainsNumber = 3;
	public string chainName1 = "chain1";
	public string chainName2 = "chain2";

	public float chainMass = 0.01f;
	public float chainDistance = 10;
	
	ArrayList chains = new ArrayList();
	GameObject coreObject;
	GameObject chainLast;
	
	/// <summary>
	/// chainLast starts at this object and advances every iteration, so each link is a child of the
	/// one above it and is placed relative to it.
	/// </summary>
	void initChains () {		
		chainLast = this.gameObject;
		for(int n = 0; n < chainsNumber; n ++) {
			Vector3 pos = chainLast.transform.position;
			
			pos.y += -1 * chainDistance;
			
			Quaternion rot = chainLast.transform.rotation;
			
			string chainName = chainName2;
			// n/2 is integer division, so this tests n mod 2. Links 0, 2 and 4 use chainName1, and
			// links 1 and 3 use chainName2.
			if (n - 2f * Mathf.Floor(n/2) == 0) {
				chainName = chainName1;
			}
			
			GameObject newObj = Instantiate(Resources.Load(chainName), pos, rot) as GameObject;
			newObj.transform.parent = chainLast.transform;
			// Every new link gets its own HingeJoint so the next iteration, or AttachCoreObject
			// for the last link, can attach the next body to it.
			newObj.AddComponent<HingeJoint>();
			
			newObj.GetComponent<Rigidbody>().constraints =  RigidbodyConstraints.FreezePositionZ |  RigidbodyConstraints.FreezeRotationX |  RigidbodyConstraints.FreezeRotationY;
			
			// Freezing all positions on link 0 makes it a fixed pivot that the rest of the chain
			// swings from.
			if (n == 0) {
				newObj.GetComponent<Rigidbody>().constraints =  RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			}
			
			newObj.GetComponent<Rigidbody>().mass = chainMass;
			newObj.GetComponent<Rigidbody>().useGravity = true;
			
			if (chainLast.GetComponent<HingeJoint>() != null) {
				var hinge = chainLast.GetComponent<HingeJoint>();
				
				hinge.connectedBody = newObj.GetComponent<Rigidbody>();
				
				hinge.anchor = newObj.transform.localPosition;
				hinge.axis = new Vector3(0, 0, 1);
			}
			
			chainLast = newObj;
			
			chains.Add(newObj);
		}
	}

	void initChains2 () {		
		chainLast = this.gameObject;
		for(int n = 0; n < chainsNumber; n ++) {
			Vector3 pos = chainLast.transform.position;
			
			pos.y -= chainDistance;
			
			Quaternion rot = chainLast.transform.rotation;
			
			string chainName = chainName2;
			if (n - 2f * Mathf.Floor(n/2) == 0) {
				chainName = chainName1;
			}
			
			GameObject newObj = Instantiate(Resources.Load(chainName), pos, rot) as GameObject;
			newObj.transform.parent = chainLast.transform;
			newObj.AddComponent<FixedJoint>();
			
			setRigidBody(newObj, chainMass, n);

			connectObjects(chainLast, newObj);
			
			chainLast = newObj;
			
			chains.Add(newObj);
		}
	}

	/// <summary>
	/// Adds a Rigidbody when missing, then locks it to the XY plane with rotation about Z only. A
	/// zeroIndex of 0 freezes all position and rotation. AttachCoreObject passes 1, so the core
	/// stays free to swing.
	/// </summary>
	void setRigidBody (GameObject obj, float mass, int zeroIndex) {
		// init rigid body
		if (obj.GetComponent<Rigidbody>() == null) {
			obj.AddComponent<Rigidbody>();
		}
		Rigidbody rigid = obj.GetComponent<Rigidbody>();
		rigid.constraints =  RigidbodyConstraints.FreezePositionZ |  RigidbodyConstraints.FreezeRotationX |  RigidbodyConstraints.FreezeRotationY;
		if (zeroIndex == 0) {
			rigid.constraints =  RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY;
		}
		rigid.mass = mass;
		rigid.useGravity = true;		
	}

	void connectObjects (GameObject mainObj, GameObject slaveObj) {
		if (mainObj.GetComponent<HingeJoint>() != null) {
			var hinge = mainObj.GetComponent<HingeJoint>();			
			hinge.connectedBody = slaveObj.GetComponent<Rigidbody>();
			
			hinge.anchor = slaveObj.transform.localPosition;
			hinge.axis = new Vector3(0, 0, 1);
		}
	}

	void AttachCoreObject () {
		// Reads the last entry of chains, so chainsNumber must be at least one. The core is placed
		// one object height below the last link, using Sprite2D.Size or else the local scale.
		var mainObj = (chains[chains.Count - 1] as GameObject);
		Vector3 pos = mainObj.transform.position;
		coreObject.transform.position = new Vector3(pos.x, pos.y - getObjSize(mainObj).y, pos.z);
		if (coreObject.GetComponent<Rigidbody>() == null) {
			setRigidBody(coreObject, chainMass, 1);
		}
		// Relies on the HingeJoint that initChains adds to every link.
		var hinge = mainObj.GetComponent<HingeJoint>();
		hinge.connectedBody = coreObject.GetComponent<Rigidbody>();
	}

	GameObject getCoreObject() {
		// Runs before initChains parents the first link here, so the last child at that moment is
		// a scene child, not a link.
		return transform.GetChild(transform.childCount - 1).gameObject;
	}

	Vector2 getObjSize(GameObject obj) {
		Vector3 scale = obj.transform.localScale;
		Vector2 size = new Vector2(scale.x, scale.y);
		if (obj.GetComponent<Sprite2D>() != null) {
			size = obj.GetComponent<Sprite2D>().Size;
		}
		return size;
	}
	
	// Use this for initialization
	void Awake () {
		coreObject = getCoreObject();

		print(coreObject.ToString());
		initChains();
		AttachCoreObject();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
