// Part of the Unity stand-in: Application, AsyncOperation and WWW.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
	}

	public static class Application {
		/// <summary>The editor's unless the host sets another (the setter is the stand-in's host API).</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;

		/// <summary>Host.PersistentDataPath, else env UNITY_PERSISTENT_DATA_PATH, else a temp folder; created on demand.</summary>
		public static string persistentDataPath {
			get {
				string p = Host.PersistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
					?? Path.Combine(Path.GetTempPath(), "unity-persistent-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static string loadedLevelName { get { return SceneManager.active.name; } }
		public static AsyncOperation LoadLevelAsync(string levelName) { return SceneManager.LoadSceneAsync(levelName); }

		/// <summary>Logs the URL.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	/// <summary>
	/// An HTTP GET. It is sent at once; the first read of isDone waits up to 3 s of real time for the answer, so a
	/// quick answer lands in the frame that polls it, and later polls do not wait: a slower answer lets game time run on.
	/// error and bytes wait for the answer (10 s at most). Env UNITY_WWW_HOSTS="name=127.0.0.1:PORT,..." maps host names.
	/// </summary>
	public class WWW {
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		System.Threading.Tasks.Task<HttpResponseMessage> task;
		string err;
		byte[] data = new byte[0];

		public WWW(string url) {
			try { task = http.GetAsync(Map(url)); }
			catch (Exception e) { err = e.Message; }
		}

		TimeSpan wait = TimeSpan.FromSeconds(3);
		public bool isDone {
			get {
				if (task != null && !((IAsyncResult)task).AsyncWaitHandle.WaitOne(wait)) { wait = TimeSpan.Zero; return false; }
				Finish();
				return true;
			}
		}
		public string error { get { Finish(); return err; } }
		public byte[] bytes { get { Finish(); return data; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		/// <summary>A placeholder of the image's size (read from a PNG header; 8 x 8 otherwise).</summary>
		public Texture2D texture {
			get {
				byte[] b = bytes;
				bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return png ? new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) : new Texture2D(8, 8);
			}
		}

		void Finish() {
			if (task == null) return;
			try {
				HttpResponseMessage r = task.GetAwaiter().GetResult();
				data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { err = e.Message; }
			task = null;
		}

		static string Map(string url) {
			var u = new UriBuilder(url);
			foreach (string pair in (Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS") ?? "").Split(',')) {
				string[] kv = pair.Trim().Split('=');
				if (kv.Length != 2 || kv[0] != u.Host) continue;
				string[] hp = kv[1].Split(':');
				u.Host = hp[0];
				if (hp.Length > 1) u.Port = int.Parse(hp[1]);
			}
			return u.Uri.ToString();
		}
	}
}
