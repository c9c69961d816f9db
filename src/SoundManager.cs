using UnityEngine;

/// <summary>
/// A sound channel kept under ROOT: the looping environment sound (MANAGER) or the persons' voices.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager MANAGER = null;
	public static SoundManager persons = null;

	AudioSource source;

	public static SoundManager CreateManager(string name) {
		GameObject obj = new GameObject(name);
		obj.transform.parent = ObjBase.ROOT.transform;
		SoundManager manager = obj.AddComponent<SoundManager>();
		manager.source = obj.AddComponent<AudioSource>();
		return manager;
	}

	public static void init() {
		if (MANAGER == null) {
			MANAGER = CreateManager("SOUND-MANAGER");
		}
	}

	/// <summary>
	/// Loops clip; the same clip keeps playing, null stops the sound.
	/// </summary>
	public void startSound(AudioClip clip) {
		if (clip == source.clip && source.isPlaying) {
			return;
		}
		source.Stop();
		source.clip = clip;
		source.loop = true;
		if (clip != null) {
			source.Play();
		}
	}

	public void setVolume(float volume) {
		source.volume = volume;
	}

	public void Mute() {
		source.mute = true;
	}

	public void Unmute() {
		source.mute = false;
	}

	public bool isMuted() {
		return source.mute;
	}

	/// <summary>
	/// A sound effect over the channel; silent while ObjBase.mute.
	/// </summary>
	public void playAudio(AudioClip clip) {
		if (clip != null && !ObjBase.mute) {
			source.PlayOneShot(clip);
		}
	}
}
