// Part of the Unity stand-in: Resources (the files copied beside the build under Resources/) and TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

	public sealed class TextAsset : Object {
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		internal TextAsset(byte[] bytes) { this.bytes = bytes; }
	}

	/// <summary>Loads Resources/&lt;path&gt;.&lt;ext&gt;; the extension decides the asset. A missing path gives null.</summary>
	public static class Resources {
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textKinds = { ".txt", ".xml", ".plist", ".json", ".bytes" };

		public static Object Load(string path) {
			Object o;
			if (cache.TryGetValue(path, out o)) return o;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			if (files.Length == 0) return null;
			string file = files[0], ext = Path.GetExtension(file);
			if (Array.IndexOf(textKinds, ext) >= 0) o = new TextAsset(File.ReadAllBytes(file));
			else if (ext == ".prefab") o = PrefabReader.Read(file);
			else {
				Dictionary<string, string> v = Pairs(File.ReadAllText(file));
				if (ext == ".mat") o = new Material { color = v.ContainsKey("color") ? (Color)PrefabReader.Value(v["color"], typeof(Color), null) : Color.white, mainTexture = v.ContainsKey("texture") ? Load(v["texture"]) as Texture : null };
				else if (ext == ".tex") o = new Texture2D(Int(v, "width"), Int(v, "height"));
				else if (ext == ".clip") o = new AudioClip { length = Float(v, "length") };
				else if (ext == ".anim") o = new AnimationClip { length = Float(v, "length") };
				else return null;
			}
			o.name = Path.GetFileName(path);
			return cache[path] = o;
		}

		/// <summary>
		/// This stub unloads nothing and keeps its cache, and returns an operation that is already
		/// done at full progress; Unity's UnloadUnusedAssets frees unreferenced assets and finishes
		/// asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

		internal static void Clear() { cache.Clear(); }

		/// <summary>name=value pairs, split by blanks; lines starting with # are comments.</summary>
		static Dictionary<string, string> Pairs(string text) {
			var d = new Dictionary<string, string>();
			foreach (string line in text.Split('\n'))
				if (!line.TrimStart().StartsWith("#"))
					foreach (string w in line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries)) {
						int i = w.IndexOf('=');
						if (i > 0) d[w.Substring(0, i)] = w.Substring(i + 1);
					}
			return d;
		}
		static float Float(Dictionary<string, string> v, string key) { return v.ContainsKey(key) ? float.Parse(v[key], CultureInfo.InvariantCulture) : 0; }
		static int Int(Dictionary<string, string> v, string key) { return (int)Float(v, key); }
	}
}
