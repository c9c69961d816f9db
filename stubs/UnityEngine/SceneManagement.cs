// Part of the Unity stand-in: scenes. Scenes are not written: Host.SceneLoader builds a scene's objects by name.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {

	/// <summary>A loaded scene; while loading, its objects get no messages.</summary>
	internal sealed class SceneData {
		internal string name;
		internal bool loading;
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene {
		internal SceneData data;
		internal Scene(SceneData data) { this.data = data; }

		public string name { get { return data == null ? null : data.name; } }
		public GameObject[] GetRootGameObjects() {
			SceneData d = data;
			return GameObject.all.FindAll(g => d != null && g.scene == d && g.transform.parent == null).ToArray();
		}
	}

	public static class SceneManager {
		internal static List<SceneData> loaded = new List<SceneData>();
		internal static SceneData active;
		internal static SceneData dontDestroy = new SceneData { name = "DontDestroyOnLoad" };
		static List<Pending> pending = new List<Pending>();

		class Pending {
			internal string name;
			internal LoadSceneMode mode;
			internal AsyncOperation op;
			internal int wait;
		}

		static SceneManager() { Reset(); }

		public static int sceneCount { get { return loaded.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
		public static Scene GetSceneByName(string name) { return new Scene(loaded.Find(s => s.name == name)); }

		/// <summary>Loads at the start of the next frame, as Unity does.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
			pending.Add(new Pending { name = sceneName, mode = mode });
		}

		/// <summary>Half done after one frame, loaded on the next.</summary>
		internal static AsyncOperation LoadSceneAsync(string sceneName) {
			var op = new AsyncOperation();
			pending.Add(new Pending { name = sceneName, mode = LoadSceneMode.Single, op = op, wait = 1 });
			return op;
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene) {
			if (go.transform.parent == null && scene.data != null) go.scene = scene.data;
		}

		public static bool UnloadScene(string sceneName) {
			SceneData s = loaded.Find(x => x.name == sceneName);
			if (s == null || loaded.Count < 2) return false;
			foreach (GameObject g in new Scene(s).GetRootGameObjects()) g.DestroyNow();
			loaded.Remove(s);
			if (active == s) active = loaded[loaded.Count - 1];
			return true;
		}

		internal static void Reset() {
			pending.Clear();
			loaded.Clear();
			active = new SceneData { name = "" };
			loaded.Add(active);
		}

		/// <summary>Runs the due loads: Single destroys what DontDestroyOnLoad does not keep; then the loader builds the scene, then Awake.</summary>
		internal static void Process() {
			foreach (Pending p in pending.ToArray()) {
				if (p.wait-- > 0) { p.op.progress = 0.5f; continue; }
				pending.Remove(p);
				if (p.mode == LoadSceneMode.Single) {
					foreach (GameObject g in GameObject.all.ToArray())
						if (g.transform.parent == null && g.scene != null && g.scene != dontDestroy) g.DestroyNow();
					loaded.Clear();
				}
				var s = new SceneData { name = p.name, loading = true };
				loaded.Add(s);
				SceneData prev = active;
				active = s;
				if (Host.SceneLoader != null) Host.SceneLoader(p.name);
				s.loading = false;
				if (p.mode == LoadSceneMode.Additive) active = prev;
				foreach (GameObject g in new Scene(s).GetRootGameObjects())
					if (g.activeInHierarchy) GameObject.Activate(g);
				if (p.op != null) { p.op.progress = 1f; p.op.isDone = true; }
			}
		}
	}
}
