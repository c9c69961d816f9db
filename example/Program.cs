using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host: does Unity's part. It starts the data server and the game, plays the moves typed on
/// standard input (one a line) and prints the screen as text after each.
/// </summary>
public static class Program
{
	const string USAGE = "moves: swipe I J up|down|left|right, tap NAME, key NAME, wait SECONDS, screen, quit";
	static readonly string[] dirs = { "up", "down", "left", "right" };
	static readonly Vector3[] steps = { Vector3.up, Vector3.down, Vector3.left, Vector3.right };

	public static void Main(string[] args)
	{
		DataServer server = DataServer.Start();	// maps the game's data host to it (UNITY_WWW_HOSTS)
		if (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
			Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "garden-example");
		if (args.Length > 0)
			UnityEngine.Random.InitState(int.Parse(args[0]));	// a seed makes a session repeatable
		Host.SceneLoader = Scenes.Load;
		SceneManager.LoadScene("start");
		Host.Run(0.6f);
		PrintScreen();
		for (int n = 0; n < 600 && !(Scenes.Current == "main" && Root.IsReady()); n++)
			Host.Frame();
		Host.Run(1f);
		PrintScreen();
		Console.WriteLine(USAGE);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			Console.WriteLine("> " + string.Join(" ", w));
			if (w[0] == "quit")
				break;
			if (Move(w))
				PrintScreen();
			else
				Console.WriteLine(USAGE);
		}
		server.Stop();
	}

	/// <summary>
	/// Plays one move; false when it is not one.
	/// </summary>
	static bool Move(string[] w)
	{
		float seconds;
		int i, j, d = w.Length == 4 ? Array.IndexOf(dirs, w[3]) : -1;
		if (w[0] == "screen" && w.Length == 1)
			return true;
		if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			Host.Run(seconds);
			return true;
		}
		if (w[0] == "tap" && w.Length == 2) {
			GameObject obj = Find(w[1]);
			if (obj == null)
				Console.WriteLine("no active object " + w[1]);
			else
				Drag(obj.transform.position, Vector3.zero);
			return true;
		}
		KeyCode key;
		if (w[0] == "key" && w.Length == 2 && Enum.TryParse(w[1], out key) && Enum.IsDefined(key)) {
			Input.PressKey(key);	// down for the next frame only
			Host.Run(2f);
			return true;
		}
		if (w[0] == "swipe" && d >= 0 && int.TryParse(w[1], out i) && int.TryParse(w[2], out j)) {
			Match3Cell cell = Matrix() != null ? Matrix().GetCell(i, j) : null;
			if (cell == null || cell.GetItemMatch3() == null || cell.GetItemMatch3().item == null)
				Console.WriteLine("no piece at " + i + "," + j);
			else
				Drag(cell.GetItemMatch3().item.transform.position, steps[d] * Scenes.CELL);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The finger down on the world point, moved by delta, up (a frame each), then two seconds of play.
	/// </summary>
	static void Drag(Vector3 from, Vector3 delta)
	{
		if (Camera.main == null) {
			Console.WriteLine("no camera yet");
			return;
		}
		Finger(from, delta);
		Host.Run(2f);
	}

	/// <summary>
	/// The finger down on the world point, moved by delta, up: a frame each but the last.
	/// </summary>
	public static void Finger(Vector3 from, Vector3 delta)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(from), e = Camera.main.WorldToScreenPoint(from + delta);
		foreach (Vector3 p in new Vector3[] { s, (s + e) / 2, e }) {
			Input.SetMouse(true, p);
			Host.Frame();
		}
		Input.SetMouse(false, e);
	}

	public static Match3Matrix Matrix()
	{
		GameObject m = GameObject.Find("MATCH3-CONTROLLER");
		return m != null ? m.GetComponent<Match3Matrix>() : null;
	}

	/// <summary>
	/// Every active object: the loaded scenes' and ROOT's (it outlives scenes).
	/// </summary>
	static List<T> All<T>()
	{
		List<T> list = new List<T>();
		List<GameObject> roots = new List<GameObject>();
		for (int n = 0; n < SceneManager.sceneCount; n++)
			roots.AddRange(SceneManager.GetSceneAt(n).GetRootGameObjects());
		if (ObjBase.ROOT != null)
			roots.Add(ObjBase.ROOT);
		foreach (GameObject root in roots)
			list.AddRange(root.GetComponentsInChildren<T>());
		return list;
	}

	/// <summary>
	/// The active object of that name nearest the camera (a menu before the scene under it).
	/// </summary>
	static GameObject Find(string name)
	{
		GameObject found = null;
		foreach (Transform t in All<Transform>())
			if (t.name == name && (found == null || t.position.z < found.transform.position.z))
				found = t.gameObject;
		return found;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// The screen as text: the board (its dump and the types on it), each text, the buttons to tap
	/// (dimmed ones marked) and the open menu.
	/// </summary>
	static void PrintScreen()
	{
		Console.WriteLine("==== scene " + Scenes.Current + ", " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s");
		Match3Matrix m = Matrix();
		if (m != null) {
			Console.Write(m.ToString());
			SortedDictionary<int, string> types = new SortedDictionary<int, string>();
			for (int i = 0; i < m.GetLength(0); i++)
				for (int j = 0; j < m.GetLength(1); j++)
					if (m.GetCell(i, j) != null && m.GetCell(i, j).GetItemMatch3() != null)
						types[m.GetCell(i, j).GetItemTypeInt()] = m.GetCell(i, j).GetItemType().ToString();
			List<string> legend = new List<string>();
			foreach (KeyValuePair<int, string> t in types)
				legend.Add(t.Key + "=" + t.Value);
			if (legend.Count > 0)
				Console.WriteLine(string.Join(" ", legend));
		}
		foreach (ObjectText t in All<ObjectText>())
			Console.WriteLine(PathOf(t.transform) + ": " + (t.text ?? "").Replace("\n", " / "));
		List<string> buttons = new List<string>(), menus = new List<string>();
		foreach (TouchObject t in All<TouchObject>()) {
			Collider c = t.GetComponent<Collider>();
			SpriteRenderer r = t.GetComponent<SpriteRenderer>();
			string name = t.name + (r != null && r.color.a < 1 ? "(dim)" : "");	// a button shown off
			if (!(t is ObjectMatch3Item) && c != null && c.enabled && !buttons.Contains(name))
				buttons.Add(name);
		}
		foreach (Menu menu in All<Menu>())
			menus.Add(menu.name);
		Console.WriteLine("buttons: " + string.Join(" ", buttons));
		Console.WriteLine("menu: " + (menus.Count > 0 ? string.Join(" ", menus) : "none"));
	}
}
