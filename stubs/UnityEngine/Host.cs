// Part of the Unity stand-in: the host API. NOT Unity's own surface: the stand-in's frame loop, driven by the host
// program or a test, which does what the engine's player loop does.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	/// <summary>The stand-in's host API (outside Unity's surface): reset, frames, scene loader, data folder.</summary>
	public static class Host {
		internal static double time;
		internal static int frame;
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();

		/// <summary>Builds a scene's objects by name when the scene is loaded (new GameObject, Instantiate ...).</summary>
		public static Action<string> SceneLoader;
		/// <summary>Application.persistentDataPath; when null, env UNITY_PERSISTENT_DATA_PATH, else a temp folder.</summary>
		public static string PersistentDataPath;

		/// <summary>Destroys every object at once (no messages), clears scenes, time, input, Resources cache and device settings.</summary>
		public static void Reset() {
			foreach (GameObject g in GameObject.all) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			GameObject.all.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			SceneManager.Reset();
			time = 0;
			frame = 0;
			Time.deltaTime = 0;
			Input.Clear();
			Resources.Clear();
			Screen.SetResolution(768, 1024);
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Application.platform = RuntimePlatform.LinuxEditor;
		}

		/// <summary>One frame of dt seconds: input, scene loads, Start, Update, coroutines, LateUpdate, then the destroys.</summary>
		public static void Frame(float dt = 1f / 30) {
			frame++;
			time += dt;
			Time.deltaTime = dt;
			Input.NextFrame();
			SceneManager.Process();
			for (bool any = true; any; ) {
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && b.running && !b.destroyed) {
						b.started = any = true;
						Messages.Call(b, "Start");
					}
			}
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Ready()) c.Step();
			coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			while (true) {
				List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(d => d.Value <= time + 1e-6);
				if (due.Count == 0) break;
				destroyQueue.RemoveAll(d => d.Value <= time + 1e-6);
				foreach (var d in due) d.Key.DestroyNow();
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		/// <summary>Frames of dt until this much game time has passed.</summary>
		public static void Run(float seconds, float dt = 1f / 30) {
			double end = time + seconds;
			while (time < end - 1e-6) Frame(dt);
		}

		static void Each(string message) {
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.running && !b.destroyed) Messages.Call(b, message);
		}
	}
}
