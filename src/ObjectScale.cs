using UnityEngine;

/// <summary>
/// A scale pulse: up to scaleTo times the starting scale and back in scaleTime, once or looped.
/// </summary>
public class ObjectScale : MonoBehaviour {
	public float scaleTo = 1.2f;
	public float scaleTime = 0.5f;
	public bool loop;
	public bool startOnAwake;

	Vector3 baseScale;
	float time = -1;

	void Awake() {
		baseScale = transform.localScale;
	}

	void Start() {
		if (startOnAwake) { Play(); }
	}

	public void Play() {
		time = 0;
	}

	void Update() {
		if (time < 0) { return; }
		time += Time.deltaTime;
		if (time >= scaleTime) {
			if (!loop) {
				time = -1;
				transform.localScale = baseScale;
				return;
			}
			time %= scaleTime;
		}
		transform.localScale = baseScale * (1 + (scaleTo - 1) * Mathf.Sin(Mathf.PI * time / scaleTime));
	}
}
