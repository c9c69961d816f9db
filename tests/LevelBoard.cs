using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test helper: a level scene as the host builds it, and a finger on it.
/// </summary>
public static class LevelBoard {
	/// <summary>
	/// A level like the first one of LEVELS, with the given steps, star scores and goals.
	/// </summary>
	public static RecordLevel Level(int steps, int cooper, int silver, int gold, Dictionary<Match3Item.Type, int> goals) {
		RecordLevel first = LEVELS.GetLevel("scene-0-1");
		return new RecordLevel {
			id = first.id, visual = first.visual, pic = first.pic, txt_title = first.txt_title, txt_intro = first.txt_intro,
			txt_finish = first.txt_finish, txt_fail = first.txt_fail, audio_intro = first.audio_intro,
			audio_finish = first.audio_finish, audio_fail = first.audio_fail,
			steps = steps, scoreCooper = cooper, scoreSilver = silver, scoreGold = gold, combs_count = 1,
			goalScore = new Match3Score(goals)
		};
	}

	/// <summary>
	/// The host's level scene (example/Scenes.cs): rows run top to bottom, a letter of Scenes.Legend a piece.
	/// </summary>
	public static GameMatch3 Build(RecordLevel level, params string[] rows) {
		Game.SetCurrLevel(level);
		return Scenes.Level(level, rows, Scenes.Fruit(level));
	}

	public static Match3Item.Type At(int i, int j) {
		return Program.Matrix().GetCell(i, j).GetItemType();
	}

	/// <summary>
	/// Finger down on the world point, moved by (dx, dy) world units, up; a frame each.
	/// </summary>
	public static void Drag(Vector3 from, float dx, float dy) {
		Program.Finger(from, new Vector3(dx, dy, 0));
		Host.Frame();
	}

	/// <summary>
	/// The piece at cell (i, j) swiped one cell by (di, dj); j grows downward.
	/// </summary>
	public static void Swipe(int i, int j, int di, int dj) {
		Drag(Program.Matrix().GetCell(i, j).GetItemMatch3().item.transform.position, di * Scenes.CELL, -dj * Scenes.CELL);
	}

	public static void Tap(GameObject obj) {
		Drag(obj.transform.position, 0, 0);
	}

	/// <summary>
	/// The level select as the game opens it (the host's "index" scene), run until play runs; its
	/// objects by name.
	/// </summary>
	public static GameObject LevelSelect(string name) {
		if (GameObject.Find("LEVEL-SELECT") == null) {
			Host.SceneLoader = Scenes.Load;
			UnityEngine.SceneManagement.SceneManager.LoadScene("index");
			Host.Run(1f);
		}
		return ObjBase.findWithNameDeep(GameObject.Find("LEVEL-SELECT"), name);
	}

	public static string Text(string name) {
		return GameObject.Find(name).GetComponentInChildren<ObjectText>().text;
	}

	/// <summary>
	/// Runs frames until the darkness is down and the intro is up, then taps its start button.
	/// </summary>
	public static void Start() {
		Host.Run(1f);
		Tap(GameObject.Find("button-start"));
		Host.Run(1f);
	}
}
