/*
 * Spawns particlesNumber copies of a Resources prefab inside a box of the given size around this
 * object, each with a random scale and Z rotation. Each particle then drifts at a constant speed
 * toward random targets near its spawn point. particles, particlesBase and particlesTargets are
 * parallel lists indexed by particle number. A tap with a positive onTapForce retargets all
 * particles along the directions of their spawn offsets.
 */
using System.Collections;
using UnityEngine;

public class ObjectCloud : TouchObject {
	public Vector2 size = Vector2.one;
	
	public float particleMinScale = 1f;
	public float particleMaxScale = 1f;
	
	public float particleMinRotation = 0f;
	public float particleMaxRotation = 0f;
	
	public float particleOscillationWidth = 10f;
	public float particleOscillationTime = 1f;
	public bool circleCollider = false;
	public int particlesNumber = 10;
	public string particleName;
	
	public float onTapForce;

	ArrayList particles;
	ArrayList particlesTargets;
	ArrayList particlesBase;
	// Use this for initialization
	void Start () {		
		particles = new ArrayList();
		particlesTargets = new ArrayList();
		particlesBase = new ArrayList();
		for(int n = 0; n < particlesNumber; n ++) {
			GameObject newPart = Instantiate(Resources.Load(particleName)) as GameObject;

			float scale = Random.Range(particleMinScale, particleMaxScale);
			newPart.transform.localScale = Vector3.one * scale;

			newPart.transform.parent = transform;
			
			newPart.transform.localPosition = generatePosition();
			
			// The limits are in degrees, as Transform.Rotate takes them.
			newPart.transform.Rotate(new Vector3(0, 0, 1), Random.Range(particleMinRotation, particleMaxRotation));
			particles.Add(newPart);	
			particlesBase.Add(newPart.transform.localPosition);
			particlesTargets.Add(generateTarget(n));			
		}		
	}

	/// <summary>
	/// The box is inset by half the oscillation width, so targets within that width of a spawn
	/// point stay inside it. Example: size.x 100 and width 10 give x in [-45, 45].
	/// </summary>
	Vector3 generatePosition () {
		Vector3 pos = Vector3.zero;
		
		float limX = size.x/2 - particleOscillationWidth/2;
		float limY = size.y/2 - particleOscillationWidth/2;
		pos.x = Random.Range(-limX, limX);
		pos.y = Random.Range(-limY, limY);
		
		return pos;
	}
	
	/// <summary>
	/// Must be called only after particlesBase[n] has been added, because it reads the spawn point
	/// from there.
	/// </summary>
	Vector3 generateTarget (int n) {
		Vector3 pos = Vector3.zero;
		
		float limW = particleOscillationWidth/2;
		Vector3 origin = (Vector3) particlesBase[n];
		
		pos.x = Random.Range(origin.x - limW, origin.x + limW);
		pos.y = Random.Range(origin.y - limW, origin.y + limW);
		
		return pos;
	}
		
	// Update is called once per frame	
	override protected void Update_This () {
	
		// Crossing the oscillation width takes about particleOscillationTime seconds. Example:
		// width 10 and time 1 give 10 units per second.
		float speed = particleOscillationWidth / particleOscillationTime;
		
		for(int n = 0; n < particlesNumber; n ++) {
			GameObject part = (GameObject) particles[n];
			
			if (part.GetComponent<Animation>() != null && !part.GetComponent<Animation>().isPlaying) {
				part.GetComponent<Animation>().Play();
			}
			
			Vector3 delta = ((Vector3) particlesTargets[n]) - part.transform.localPosition;
			
			// Arrival uses a fixed 5-unit radius that does not depend on the width setting. On
			// arrival a new target is drawn and the step is aimed at it in the same frame.
			if (delta.magnitude <= 5f) {
				particlesTargets[n] = generateTarget(n);
				delta = ((Vector3) particlesTargets[n]) - part.transform.localPosition;
			}
			
			delta = delta.normalized * speed * Time.deltaTime;
			
			part.transform.localPosition += delta;
			
			
		}
	}
	
	bool inRange (Vector3 v) {
		bool res = false;
		
		if (Mathf.Abs(v.x) <= size.x/2 && Mathf.Abs(v.y) <= size.y/2) {
			res = true;
		}
		return res;
	}

	/// <summary>
	/// The target lies on the line from the cloud's center through the spawn point, at distance
	/// force from the center. A particle spawned exactly at the center normalizes to zero and is
	/// aimed at the center.
	/// </summary>
	Vector3 getForcedTarget (int n, float force) {
		return ((Vector3) particlesBase[n] ).normalized * force;		
	}

	override protected void onTapAction() {
		if (onTapForce > 0) {
			for(int n = 0; n < particlesNumber; n ++) {
				// After a particle reaches its forced target, generateTarget again picks points
				// around particlesBase, so it drifts back toward its spawn area.
				particlesTargets[n] = getForcedTarget(n, onTapForce);
			}
		}
	}
}
