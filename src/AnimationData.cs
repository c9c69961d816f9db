/*
 * Holds an array of animation clips together with a Randomizer.
 */
using UnityEngine;

class AnimationData {
	public AnimationClip[] clips;
	public Randomizer rnd;
}
