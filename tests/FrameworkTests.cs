using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework as the game joins it: menus, messages through Root, darkness, pause, sound buttons.
/// </summary>
public class FrameworkTests
{
	// A level scene: Game on its first level, run until the darkness is down and the intro shows.
	static Game StartLevel()
	{
		Game.pauseCount = 0;
		Game.SetCurrLevel(LEVELS.GetLevel(0));
		Game game = new GameObject("GAME").AddComponent<Game>();
		Host.Run(1);
		return game;
	}

	// A finger press and release over a world point.
	static void Tap(Vector3 world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Input.SetMouse(true, screen);
		Host.Frame();
		Input.SetMouse(false, screen);
		Host.Frame();
	}

	static Vector3 Child(string parent, string name)
	{
		return ObjBase.findWithNameDeep(GameObject.Find(parent), name).transform.position;
	}

	[Fact]
	public void MenuButtonsReachGameAndTheNextSceneOpens()
	{
		TestWorld.Reset();
		List<string> scenes = new List<string>();
		Host.SceneLoader = name => scenes.Add(name);
		Game game = StartLevel();
		int life = ACCOUNT.GetLife();

		Tap(Child("MENU-INTRO", "button-start"));		// MENU_MESSAGE_START: a life is spent
		Assert.Equal(life - 1, ACCOUNT.GetLife());
		Assert.Null(GameObject.Find("MENU-INTRO"));

		game.messageToWin = "WIN";
		game.SendMessage("WIN");
		Host.Run(1.5f);
		Tap(Child("MENU-WIN", "button-next"));			// MENU_MESSAGE_NEXT: darkness, then the next level
		Host.Run(1);
		Assert.Equal(new[] { LEVELS.GetLevel(1).visual }, scenes.ToArray());
	}

	[Fact]
	public void PauseOpensOneMenuAndBlockKeepsItShut()
	{
		TestWorld.Reset();
		StartLevel();
		Tap(Child("MENU-INTRO", "button-start"));		// the interface shows once play starts
		Vector3 pause = Child("INTERFACE", "button-pause");

		Tap(pause);
		Tap(pause);
		Interface face = GameObject.Find("INTERFACE").GetComponent<Interface>();
		Assert.Single(face.GetComponentsInChildren<Menu>());
		Assert.Equal(1, Game.pauseCount);

		face.Block();
		Host.Frame();
		Tap(pause);
		Assert.Empty(face.GetComponentsInChildren<Menu>());
		Assert.Equal(0, Game.pauseCount);
	}

	[Fact]
	public void PauseMenuMainLeavesForTheIndex()
	{
		TestWorld.Reset();
		List<string> scenes = new List<string>();
		Host.SceneLoader = name => scenes.Add(name);
		StartLevel();
		Tap(Child("MENU-INTRO", "button-start"));
		Tap(Child("INTERFACE", "button-pause"));

		Tap(Child("MENU-PAUSE", "button-main"));		// MENU_MESSAGE_MAIN
		Host.Run(1);
		Assert.Equal(new[] { "index" }, scenes.ToArray());
		Assert.Equal(0, Game.pauseCount);
	}

	[Fact]
	public void MusicAndSoundButtonsMuteUnmuteAndSave()
	{
		TestWorld.Reset();
		ObjBase.initROOT();			// Root brings the darkness camera
		SoundManager.init();
		GameObject music = new GameObject("music");
		music.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		music.AddComponent<ControlMusic>();
		GameObject sound = new GameObject("sound");
		sound.transform.position = new Vector3(200, 0, 0);
		sound.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
		sound.AddComponent<ControlSound>();
		Host.Frame();

		Tap(music.transform.position);
		Tap(sound.transform.position);
		Assert.True(SoundManager.MANAGER.isMuted());
		Assert.True(ObjBase.mute);
		RecordAccount saved = (RecordAccount)XMLStoreClass.Load(typeof(RecordAccount), "0-account.xml");
		Assert.False(saved.music);
		Assert.False(saved.sound);

		Tap(music.transform.position);
		Tap(sound.transform.position);
		Assert.False(SoundManager.MANAGER.isMuted());
		Assert.False(ObjBase.mute);
		Assert.True(ACCOUNT.GetMusicState());
	}

	[Fact]
	public void RequestedMenuOpensOncePlayRuns()
	{
		TestWorld.Reset();
		StartLevel();
		Game.RequestMenu("MENU-HOME-READY", Vector3.forward * 20);
		Host.Frame();
		GameObject menu = GameObject.Find("MENU-HOME-READY");
		Assert.NotNull(menu);
		Assert.Equal(-20f, menu.transform.position.z);
		Assert.False(Game.HasRequestedMenu());
	}

	[Fact]
	public void NoLifeMenuAsksForCoinsWhenShort()
	{
		TestWorld.Reset();
		ACCOUNT.DecMoney(ACCOUNT.GetMoney());
		while (ACCOUNT.GetLife() > 0) ACCOUNT.SpendLife();
		StartLevel();

		Tap(Child("MENU-NOLIFE", "button-buy"));
		Assert.NotNull(GameObject.Find("MENU-NO-MONEY"));
		Assert.Equal(0, ACCOUNT.GetLife());
	}

	[Fact]
	public void NullMessageIsHarmless()
	{
		TestWorld.Reset();
		Game game = StartLevel();
		game.SendMessage(null);
		Host.Frame();
		Assert.NotNull(GameObject.Find("MENU-INTRO"));
	}

	[Fact]
	public void FormatStringWrapsAtSpaces()
	{
		TestWorld.Reset();
		Assert.Equal("one two\nthree\nlongword\nx", PUBLIC.formatString("one two three longword x", 7));
		Assert.Equal("a b\nc", PUBLIC.formatString("a b\nc", 10));
		Assert.Null(PUBLIC.formatString(null, 5));
		StringLocalized s = new StringLocalized { ru = "aa bb", en = "cc dd" };
		PUBLIC.FormatString(s, 3);
		Assert.Equal("aa\nbb", s.ru);
		Assert.Equal("cc\ndd", s.en);
	}

	[Fact]
	public void SortByIndexOrdersByNameNumber()
	{
		TestWorld.Reset();
		GameObject[] objs = { new GameObject("heart-3"), new GameObject("txt"), new GameObject("heart-1"), new GameObject("heart-2") };
		string[] names = System.Array.ConvertAll(PUBLIC.SortByIndex(objs), o => o.name);
		Assert.Equal(new[] { "heart-1", "heart-2", "heart-3", "txt" }, names);
	}
}
