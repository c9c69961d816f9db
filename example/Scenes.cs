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
	/// ROOT (once: it outlives scenes) and the level select (GameIndex): lives, coins, score, stars,
	/// chests and homes, a cell per level, the music, sound, language and other-apps buttons.
	/// </summary>
	static void LevelSelect()
	{
		ObjBase.initROOT();
		GameObject scene = new GameObject("LEVEL-SELECT");
		scene.AddComponent<GameIndex>().interfaceOn = false;
		GameObject lives = Child(scene, "LIVES", -250, 470);
		for (int i = 1; i <= BALLANCE.MAX_LIFE; i++)
			Child(lives, "heart" + i, i * 40, 0).AddComponent<SpriteRenderer>();
		Text(lives, "txt", 120, -40, "");
		ControlLife life = lives.AddComponent<ControlLife>();
		life.heartOn = new Sprite();
		life.heartOff = new Sprite();
		Counter(scene, "COINS", 250, 470).AddComponent<ControlMoney>();
		Counter(scene, "SCORE", -250, 380).AddComponent<ControlScore>();
		Counter(scene, "STARS", 250, 380).AddComponent<ControlStars>();
		Chest(Counter(scene, "CHEST", -250, -250), "chest").AddComponent<ControlChest>();
		Chest(Counter(scene, "HOME", 250, -250), "home").AddComponent<ControlHome>();
		for (int n = 0; n < LEVELS.GetLevelsCount(); n++) {
			GameObject cell = Child(scene, "level-" + (n + 1), (n % 10 - 4.5f) * 72, 300 - (n / 10) * 80);
			cell.AddComponent<BoxCollider>().size = new Vector3(64, 64, 1);
			ObjectCell oc = cell.AddComponent<ObjectCell>();
			oc.cellObject = Child(cell, "cell", 0, 0);
			oc.cellObject.AddComponent<SpriteRenderer>();
			oc.txtObject = Text(cell, "txt", 0, 0, "").gameObject;
			oc.starsObjects = new GameObject[3];
			for (int s = 0; s < 3; s++) {
				oc.starsObjects[s] = Child(cell, "star-" + (s + 1), (s - 1) * 20, -25);
				oc.starsObjects[s].AddComponent<SpriteRenderer>();
			}
		}
		Button(scene, "button-music", -310, "").AddComponent<ControlMusic>();
		Button(scene, "button-sound", -155, "").AddComponent<ControlSound>();
		Button(scene, "button-ru", 0, "").AddComponent<ControlLanguage>().language = Language.Russian;
		Button(scene, "button-en", 155, "").AddComponent<ControlLanguage>().language = Language.English;
		Button(scene, "button-others", 310, "");
	}

	// A counter: its number in txt.
	static GameObject Counter(GameObject parent, string name, float x, float y)
	{
		GameObject counter = Child(parent, name, x, y);
		Text(counter, "txt", 0, 0, "");
		return counter;
	}

	// A tappable counter with its looping picture.
	static GameObject Chest(GameObject counter, string picture)
	{
		counter.AddComponent<BoxCollider>().size = new Vector3(150, 150, 1);
		Child(counter, picture, 0, 40).AddComponent<Animation>().clip = new AnimationClip() { name = "pulse" };
		return counter;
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
			if (Match3Item.GetEnemyTypes().Contains(t) || (t >= Match3Item.Type.BOSS && t <= Match3Item.Type.BOSS_CAT))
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
	/// Scenes whose content is not in the game's code (homes, purchase-*): a Game and a way back to
	/// the level select (the Game closes the scene on it); "other-apps" holds the other-apps menu.
	/// </summary>
	static void Other(string name)
	{
		GameObject scene = new GameObject(name.ToUpper());
		scene.AddComponent<Game>().interfaceOn = false;
		if (name == "other-apps")
			Object.Instantiate(Resources.Load("MENU-OTHER-APPS")).name = "MENU-OTHER-APPS";
		Button(scene, "button-back", 0, Menu.MENU_MESSAGE_MAIN);
	}

	static GameObject Button(GameObject parent, string name, float x, string message)
	{
		GameObject button = Child(parent, name, x, -400);
		button.AddComponent<BoxCollider>().size = new Vector3(150, 100, 1);
		button.AddComponent<SpriteRenderer>();
		if (message.Length > 0)
			button.AddComponent<TouchObject>().onTapMessage = message;
		return button;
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
