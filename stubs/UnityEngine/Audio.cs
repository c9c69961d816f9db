// Part of the Unity stand-in: audio and animation. Nothing is heard or moved: a clip plays for its length of game time.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class AudioClip : Object {
		public float length { get; internal set; }
		internal AudioClip() { }
	}

	/// <summary>Plays its clip for the clip's length (isPlaying until then); a looping one until stopped.</summary>
	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		[NonSerialized] double start = double.NaN, oneShotEnd;

		public bool isPlaying {
			get { return Host.time < oneShotEnd || !double.IsNaN(start) && clip != null && (loop || Host.time < start + clip.length); }
		}
		public void Play() { start = Host.time; }
		/// <summary>Plays over what already plays; isPlaying holds until the longest one ends.</summary>
		public void PlayOneShot(AudioClip clip) { if (clip != null) oneShotEnd = Math.Max(oneShotEnd, Host.time + clip.length); }
		public void Stop() { start = double.NaN; oneShotEnd = 0; }

		internal override void Activated() { if (isEnabled && clip != null) Play(); }
		internal override void Deactivated() { Stop(); }
	}

	public sealed class AnimationClip : Object {
		public float length { get; internal set; }
	}

	/// <summary>One clip's state in an Animation: time moves at speed while it plays.</summary>
	[Serializable]
	public sealed class AnimationState {
		public AnimationClip clip;
		public string name;
		float speedValue = 1f;
		double at, since;
		[NonSerialized] bool playing;

		public float length { get { return clip == null ? 0 : clip.length; } }
		public float time {
			get { return (float)(playing ? at + (Host.time - since) * speedValue : at); }
			set { at = value; since = Host.time; }
		}
		public float speed { get { return speedValue; } set { time = time; speedValue = value; } }

		internal bool running { get { return playing && (speedValue >= 0 ? time < length : time > 0); } }
		/// <summary>A finished state starts over (from its end when playing backwards).</summary>
		internal void Play() {
			float t = time;
			if (speedValue >= 0 ? t >= length : t <= 0) t = speedValue >= 0 ? 0 : length;
			playing = false;
			time = t;
			playing = true;
		}
		internal void Stop() { playing = false; at = 0; }
	}

	/// <summary>Plays clips by name for their length of game time.</summary>
	public sealed class Animation : Behaviour {
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] {
			get {
				AnimationState s = states.Find(x => x.name == name);
				if (s == null && clip != null && clip.name == name) AddClip(clip, name);
				return states.Find(x => x.name == name);
			}
		}

		public void AddClip(AnimationClip clip, string newName) {
			states.RemoveAll(x => x.name == newName);
			states.Add(new AnimationState { clip = clip, name = newName });
		}
		public AnimationClip GetClip(string name) {
			AnimationState s = states.Find(x => x.name == name);
			return s == null ? null : s.clip;
		}

		public bool isPlaying { get { return states.Exists(x => x.running); } }

		/// <summary>Plays the default clip and stops the others.</summary>
		public bool Play() {
			AnimationState s = clip == null ? null : this[clip.name];
			if (s == null) return false;
			foreach (AnimationState o in states) if (o != s) o.Stop();
			s.Play();
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) s.Stop(); }

		internal override void Activated() { if (isEnabled && !isPlaying) Play(); }
	}
}
