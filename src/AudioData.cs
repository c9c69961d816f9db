/*
 * Pairs an audio clip with a float start time.
 */
using UnityEngine;



class AudioData {
	public AudioClip clip;
	public float startTime;
}
