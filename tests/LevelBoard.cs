using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test helper: a level scene as a host builds it (a GameMatch3 with its cells under CELLS and its
/// pieces under ITEMS, the fruit as itemsProtos, every hero as personsProtos), and a finger on it.
/// </summary>
public static class LevelBoard
{
	public const float CELL = 85f;
	const string letters = "ABCDESbpl";
	static readonly Match3Item.Type[] types = {
		Match3Item.Type.PUMPKIN, Match3Item.Type.WATERMELON, Match3Item.Type.STRAWBERRY, Match3Item.Type.SQUASH,
		Match3Item.Type.EGGPLANT, Match3Item.Type.STONE, Match3Item.Type.BARASH, Match3Item.Type.PIN, Match3Item.Type.LOS };

	public static Match3Item.Type Type(char c) { return types[letters.IndexOf(c)]; }

	/// <summary>
	/// A level like the first one of LEVELS, with the given steps, star scores and goals.
	/// </summary>
	public static RecordLevel Level(int steps, int cooper, int silver, int gold, Dictionary<Match3Item.Type, int> goals)
	{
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
	/// rows run top to bottom, a letter a piece (A-E fruit, S stone, b/p/l heroes), '.' an empty cell.
	/// </summary>
	public static GameMatch3 Build(RecordLevel level, params string[] rows)
	{
		Game.SetCurrLevel(level);
		GameObject scene = new GameObject(level.visual);
		scene.SetActive(false);
		GameObject cells = Child(scene, "CELLS");
		GameObject items = Child(scene, "ITEMS");
		for (int j = 0; j < rows.Length; j++) {
			for (int i = 0; i < rows[j].Length; i++) {
				Vector3 p = new Vector3((i - (rows[j].Length - 1) / 2f) * CELL, ((rows.Length - 1) / 2f - j) * CELL, 0);
				Child(cells, "cell").transform.localPosition = p;
				if (rows[j][i] != '.') {
					GameObject item = Object.Instantiate(ObjectMatch3Item.GetItemProto(Type(rows[j][i])));
					item.transform.parent = items.transform;
					item.transform.localPosition = p;
				}
			}
		}
		GameMatch3 game = scene.AddComponent<GameMatch3>();
		game.itemsProtos = Protos(new List<Match3Item.Type>(types).GetRange(0, 5));
		game.personsProtos = Protos(Match3Item.GetWeaponTypes());
		scene.SetActive(true);
		return game;
	}

	static GameObject[] Protos(List<Match3Item.Type> list)
	{
		return list.ConvertAll(t => ObjectMatch3Item.GetItemProto(t)).ToArray();
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	public static Match3Matrix Matrix()
	{
		return GameObject.Find("MATCH3-CONTROLLER").GetComponent<Match3Matrix>();
	}

	public static Match3Item.Type At(int i, int j)
	{
		return Matrix().GetCell(i, j).GetItemType();
	}

	/// <summary>
	/// Finger down on the world point, moved by (dx, dy) world units, up; a frame each.
	/// </summary>
	public static void Drag(Vector3 from, float dx, float dy)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(from);
		Vector3 e = Camera.main.WorldToScreenPoint(from + new Vector3(dx, dy, 0));
		Input.SetMouse(true, s);
		Host.Frame();
		Input.SetMouse(true, (s + e) / 2);
		Host.Frame();
		Input.SetMouse(true, e);
		Host.Frame();
		Input.SetMouse(false, e);
		Host.Frame();
	}

	/// <summary>
	/// The piece at cell (i, j) swiped one cell by (di, dj); j grows downward.
	/// </summary>
	public static void Swipe(int i, int j, int di, int dj)
	{
		Drag(Matrix().GetCell(i, j).GetItemMatch3().item.transform.position, di * CELL, -dj * CELL);
	}

	public static void Tap(GameObject obj)
	{
		Drag(obj.transform.position, 0, 0);
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponentInChildren<ObjectText>().text;
	}

	/// <summary>
	/// Runs frames until the darkness is down and the intro is up, then taps its start button.
	/// </summary>
	public static void Start()
	{
		Host.Run(1f);
		Tap(GameObject.Find("button-start"));
		Host.Run(1f);
	}
}
