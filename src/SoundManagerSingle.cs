using UnityEngine;

/// <summary>
/// The persons' voices: one at a time on the SoundManager.persons channel.
/// </summary>
public class SoundManagerSingle {

	/// <summary>
	/// Replaces the voice playing; silent while ObjBase.mute.
	/// </summary>
	public static void PlaySound(AudioClip clip) {
		if (clip != null && !ObjBase.mute && SoundManager.persons != null) {
			AudioSource source = SoundManager.persons.GetComponent<AudioSource>();
			source.clip = clip;
			source.Play();
		}
	}
}
