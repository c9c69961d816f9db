using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes the game opens, built by name as Unity would load them (Host.SceneLoader): each holds
/// only the objects its classes look up. World units are screen pixels (768 wide).
/// </summary>
public static class Scenes
{
	public const float CELL = 85f;
	public const int WIDTH = 8, HEIGHT = 8;
	public static string Current;

	/// <summary>
	/// A board piece a letter ('.' an empty cell, ' ' no cell).
	/// </summary>
	public static readonly Dictionary<char, Match3Item.Type> Legend = new Dictionary<char, Match3Item.Type> {
		{'P', Match3Item.Type.PUMPKIN}, {'W', Match3Item.Type.WATERMELON}, {'S', Match3Item.Type.STRAWBERRY},
		{'Q', Match3Item.Type.SQUASH}, {'E', Match3Item.Type.EGGPLANT}, {'L', Match3Item.Type.LEAF},
		{'X', Match3Item.Type.STONE}, {'D', Match3Item.Type.DRY}, {'C', Match3Item.Type.CRAFT},
		{'1', Match3Item.Type.LOCKED1}, {'2', Match3Item.Type.LOCKED2}, {'3', Match3Item.Type.LOCKED3},
		{'f', Match3Item.Type.FROG}, {'c', Match3Item.Type.CATERPILLAR}, {'B', Match3Item.Type.BOSS},
		{'F', Match3Item.Type.BOSS_FROG}, {'T', Match3Item.Type.BOSS_PLANT}, {'K', Match3Item.Type.BOSS_CAT},
		{'k', Match3Item.Type.KROSH}, {'e', Match3Item.Type.EZHIK}, {'n', Match3Item.Type.NUSHA},
		{'b', Match3Item.Type.BARASH}, {'p', Match3Item.Type.PIN}, {'r', Match3Item.Type.KAR},
		{'l', Match3Item.Type.LOS}, {'s', Match3Item.Type.SOVA}, {'i', Match3Item.Type.BIBI}
	};

	static readonly List<Match3Item.Type> fruit = new List<Match3Item.Type> {
		Match3Item.Type.PUMPKIN, Match3Item.Type.WATERMELON, Match3Item.Type.STRAWBERRY,
		Match3Item.Type.SQUASH, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF };

	/// <summary>
	/// The scene loader: builds the scene of that name.
	/// </summary>
	public static void Load(string name)
	{
		Current = name;
		RecordLevel level = LEVELS.GetLevelByVisual(name);
		if (name == "start")
			Start();
		else if (name == "main" || name == "index")
			LevelSelect();
		else if (name == "end")
			End();
		else if (level != null)
			Level(level, Rows(level), Fruit(level));
		else
			Other(name);
	}

	/// <summary>
	/// The loading screen: START with its text, percent and the rotate-the-device star.
	/// </summary>
	static void Start()
	{
		GameObject start = new GameObject("START");
		start.AddComponent<START>();
		Text(start, "txt", 0, 0, "");
		Text(start, "txt-percent", 0, -80, "");
		Child(start, "star", 0, 150);
	}

	/// <summary>
	/// ROOT (once: it outlives scenes), lives and coins, and a cell per level whose tap opens it.
	/// </summary>
	static void LevelSelect()
	{
		if (ObjBase.ROOT == null)
			new GameObject("ROOT").AddComponent<Root>();
		GameObject scene = new GameObject("LEVEL-SELECT");
		GameObject lives = Child(scene, "LIVES", -250, 470);
		for (int i = 1; i <= BALLANCE.MAX_LIFE; i++)
			Child(lives, "heart" + i, i * 40, 0).AddComponent<SpriteRenderer>();
		Text(lives, "txt", 120, -40, "");
		ControlLife life = lives.AddComponent<ControlLife>();
		life.heartOn = new Sprite();
		life.heartOff = new Sprite();
		GameObject coins = Child(scene, "COINS", 250, 470);
		Text(coins, "txt", 0, 0, "");
		coins.AddComponent<ControlMoney>();
		RecordLevel[] levels = LEVELS.GetLevels();
		for (int n = 0; n < levels.Length; n++) {
			if (levels[n] == null)
				continue;
			GameObject cell = Child(scene, "level-" + (n + 1), (n % 5 - 2) * 130, 380 - (n / 5) * 90);
			cell.AddComponent<BoxCollider>().size = new Vector3(110, 80, 1);
			ObjectCell oc = cell.AddComponent<ObjectCell>();
			oc.cellObject = Child(cell, "cell", 0, 0);
			oc.cellObject.AddComponent<SpriteRenderer>();
			oc.txtObject = Text(cell, "txt", 0, 0, "").gameObject;
			oc.starsObjects = new GameObject[3];
			for (int s = 0; s < 3; s++) {
				oc.starsObjects[s] = Child(cell, "star-" + (s + 1), (s - 1) * 30, -30);
				oc.starsObjects[s].AddComponent<SpriteRenderer>();
			}
			oc.Init(levels[n], id => ObjBase.ROOT.GetComponent<Root>().MessageManager(Game.MESSAGE_OPEN_GAME + ":" + id));
		}
	}

	/// <summary>
	/// The level's board: WIDTH x HEIGHT empty cells (the generator fills them) with its goals'
	/// enemies and boss placed among them.
	/// </summary>
	public static string[] Rows(RecordLevel level)
	{
		char[] board = new string('.', WIDTH * HEIGHT).ToCharArray();
		int k = 0;
		foreach (KeyValuePair<char, Match3Item.Type> p in Legend) {
			Match3Item.Type t = p.Value;
			if (t == Match3Item.Type.FROG || t == Match3Item.Type.CATERPILLAR || (t >= Match3Item.Type.BOSS && t <= Match3Item.Type.BOSS_CAT))
				for (int c = 0; c < level.goalScore.GetScore(t); c++, k++)
					board[(k * 13 + 19) % board.Length] = p.Key;
		}
		string[] rows = new string[HEIGHT];
		for (int j = 0; j < HEIGHT; j++)
			rows[j] = new string(board, j * WIDTH, WIDTH);
		return rows;
	}

	/// <summary>
	/// The fruit the goals ask for, topped up to five kinds.
	/// </summary>
	public static List<Match3Item.Type> Fruit(RecordLevel level)
	{
		List<Match3Item.Type> list = level.goalScore.GetItemsTypes().FindAll(t => fruit.Contains(t));
		foreach (Match3Item.Type t in fruit)
			if (list.Count < 5 && !list.Contains(t))
				list.Add(t);
		return list;
	}

	/// <summary>
	/// A level scene: a GameMatch3 with its cells under CELLS and pieces under ITEMS (rows run top to
	/// bottom, a letter of Legend a piece), the fruit as itemsProtos, every hero as personsProtos and
	/// the craft piece when the goals ask for it.
	/// </summary>
	public static GameMatch3 Level(RecordLevel level, string[] rows, List<Match3Item.Type> fruitTypes)
	{
		Game.SetCurrLevel(level);
		GameObject scene = new GameObject(level.visual);
		scene.SetActive(false);
		GameObject cells = Child(scene, "CELLS", 0, -40);
		GameObject items = Child(scene, "ITEMS", 0, -40);
		for (int j = 0; j < rows.Length; j++)
			for (int i = 0; i < rows[j].Length; i++) {
				if (rows[j][i] == ' ')
					continue;
				float x = (i - (rows[j].Length - 1) / 2f) * CELL, y = ((rows.Length - 1) / 2f - j) * CELL;
				Child(cells, "cell", x, y);
				if (rows[j][i] != '.') {
					GameObject item = Object.Instantiate(ObjectMatch3Item.GetItemProto(Legend[rows[j][i]]));
					item.transform.parent = items.transform;
					item.transform.localPosition = new Vector3(x, y, 0);
				}
			}
		GameMatch3 game = scene.AddComponent<GameMatch3>();
		game.itemsProtos = Protos(fruitTypes);
		game.personsProtos = Protos(Match3Item.GetWeaponTypes());
		if (level.goalScore.GetScore(Match3Item.Type.CRAFT) > 0)
			game.craftProtos = Protos(new List<Match3Item.Type> { Match3Item.Type.CRAFT });
		scene.SetActive(true);
		return game;
	}

	static GameObject[] Protos(List<Match3Item.Type> list)
	{
		return list.ConvertAll(t => ObjectMatch3Item.GetItemProto(t)).ToArray();
	}

	/// <summary>
	/// The closing screen: GameEnd (no level interface) and its restart, other-apps and menu buttons.
	/// </summary>
	static void End()
	{
		GameObject end = new GameObject("END");
		end.AddComponent<GameEnd>().interfaceOn = false;
		Button(end, "button-restart", -200, "");
		Button(end, "button-others", 0, "");
		Button(end, "button-close", 200, "");
	}

	/// <summary>
	/// Scenes no class of the game drives (homes, purchase-*): empty but for a way back to the
	/// level select; "other-apps" holds the other-apps menu.
	/// </summary>
	static void Other(string name)
	{
		GameObject scene = new GameObject(name.ToUpper());
		if (name == "other-apps")
			Object.Instantiate(Resources.Load("MENU-OTHER-APPS")).name = "MENU-OTHER-APPS";
		Button(scene, "button-back", 0, Game.MESSAGE_MAIN_MENU);
	}

	static void Button(GameObject parent, string name, float x, string message)
	{
		GameObject button = Child(parent, name, x, -400);
		button.AddComponent<BoxCollider>().size = new Vector3(150, 100, 1);
		if (message.Length > 0)
			button.AddComponent<TouchObject>().onTapMessage = message;
	}

	static ObjectText Text(GameObject parent, string name, float x, float y, string text)
	{
		ObjectText txt = Child(parent, name, x, y).AddComponent<ObjectText>();
		txt.text = text;
		txt.size = 30;
		return txt;
	}

	static GameObject Child(GameObject parent, string name, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}
}
