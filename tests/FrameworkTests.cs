/*
 * Drives the game's menu and scene flow end to end through the test host. Each test resets the
 * shared test world, builds or loads a scene, taps buttons found by object name and advances the
 * host with Host.Run or Host.Frame, then asserts on scene loads, account state and which menu
 * objects exist. StartLevel and Tap are the shared helpers. Navigation tests replace
 * Host.SceneLoader with a recorder so the requested scene names can be compared as a list.
 */
using System.Collections.Generic;
using Analytics;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework as the game joins it: menus, messages through Root, darkness, pause, sound buttons.
/// </summary>
public class FrameworkTests {
	// A level scene: Game on its first level, run until the darkness is down and the intro shows.
	static Game StartLevel() {
		// pauseCount is static, so it is zeroed here; otherwise a count left by an earlier test
		// would reach the pause assertions.
		Game.pauseCount = 0;
		// Set before the Game component is added, so the new Game starts on level 0.
		Game.SetCurrLevel(LEVELS.GetLevel(0));
		Game game = new GameObject("GAME").AddComponent<Game>();
		// Callers rely on MENU-INTRO existing once this run returns.
		Host.Run(1);
		return game;
	}

	/// <summary>
	/// Searches only below the named root, so buttons with the same name in different menus are
	/// kept apart.
	/// </summary>
	static void Tap(string parent, string name) {
		LevelBoard.Tap(ObjBase.findWithNameDeep(GameObject.Find(parent), name));
	}

	[Fact]
	public void LoadingScreenOpensMainOnceRootIsReady() {
		TestWorld.Reset();
		// Root's private static ready flag is set back to false by reflection, so the start scene
		// begins as if Root were not yet set up.
		typeof(Root).GetField("ready", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Host.SceneLoader = Scenes.Load;
		UnityEngine.SceneManagement.SceneManager.LoadScene("start");
		Host.Run(0.6f);
		// The expected text is the ru field of the localised "loading" record, and the percentage
		// reads 50% part-way through the load.
		Assert.Equal(RecordLocalization.getStringLoc("loading").ru, LevelBoard.Text("txt"));
		Assert.Equal("50%", LevelBoard.Text("txt-percent"));
		// The rest of the run finishes loading: the current scene becomes main and the START
		// object is gone.
		Host.Run(1);
		Assert.Equal("main", Scenes.Current);
		Assert.Null(GameObject.Find("START"));
		Assert.True(Root.IsReady());
	}

	[Fact]
	public void MenuButtonsReachGameAndTheNextSceneOpens() {
		TestWorld.Reset();
		List<string> scenes = new List<string>();
		// Names are only recorded, not loaded, so the level scene stays up and its menus can still
		// be tapped.
		Host.SceneLoader = name => scenes.Add(name);
		Game game = StartLevel();
		// Read before the start tap so the spend can be checked as a difference.
		int life = ACCOUNT.GetLife();

		Tap("MENU-INTRO", "button-start");		// MENU_MESSAGE_START: a life is spent
		Assert.Equal(life - 1, ACCOUNT.GetLife());
		Assert.Null(GameObject.Find("MENU-INTRO"));

		// The awaited win message is the one sent next, so the send ends the level with a win and
		// MENU-WIN opens.
		game.messageToWin = "WIN";
		game.SendMessage("WIN");
		Host.Run(1.5f);
		Tap("MENU-WIN", "button-next");			// MENU_MESSAGE_NEXT: darkness, then the next level
		Host.Run(1);
		// Exactly one load, of level 1's visual scene, shows nothing else was loaded on the way.
		Assert.Equal(new[] { LEVELS.GetLevel(1).visual }, scenes.ToArray());
	}

	[Fact]
	public void PauseOpensOneMenuAndBlockKeepsItShut() {
		TestWorld.Reset();
		StartLevel();
		Tap("MENU-INTRO", "button-start");		// the interface shows once play starts
		GameObject pause = ObjBase.findWithNameDeep(GameObject.Find("INTERFACE"), "button-pause");

		// A second tap while paused must not stack another menu, so one Menu remains and
		// pauseCount stays 1.
		LevelBoard.Tap(pause);
		LevelBoard.Tap(pause);
		Interface face = GameObject.Find("INTERFACE").GetComponent<Interface>();
		Assert.Single(face.GetComponentsInChildren<Menu>());
		Assert.Equal(1, Game.pauseCount);

		// After Block and one frame, the pause button opens nothing and the count stays 0.
		face.Block();
		Host.Frame();
		LevelBoard.Tap(pause);
		Assert.Empty(face.GetComponentsInChildren<Menu>());
		Assert.Equal(0, Game.pauseCount);
	}

	[Theory]
	[InlineData("button-main", "index")]			// MENU_MESSAGE_MAIN
	[InlineData("button-replay", "scene-0-1")]		// MENU_MESSAGE_REPLAY: the same level again
	public void PauseMenuButtonLeavesForItsScene(string button, string scene) {
		TestWorld.Reset();
		List<string> scenes = new List<string>();
		Host.SceneLoader = name => scenes.Add(name);
		StartLevel();
		Tap("MENU-INTRO", "button-start");
		Tap("INTERFACE", "button-pause");

		Tap("MENU-PAUSE", button);
		Host.Run(1);
		Assert.Equal(new[] { scene }, scenes.ToArray());
		// Leaving through the pause menu also clears the pause count.
		Assert.Equal(0, Game.pauseCount);
	}

	[Fact]
	public void EndScreenRestartReplaysTheLevelPlayedLast() {
		TestWorld.Reset();
		// The end scene is opened without the start scene running, so ROOT is set up by hand
		// first.
		ObjBase.initROOT();
		List<string> scenes = new List<string>();
		// This loader records and also really loads, so the END scene and its restart button exist
		// to be tapped.
		Host.SceneLoader = name => { scenes.Add(name); Scenes.Load(name); };
		// Level index 3 is current, and restart must load "scene-0-4": the replay follows the
		// current level, whose id counts from 1.
		Game.SetCurrLevel(LEVELS.GetLevel(3));
		Root.OpenScene("end");
		Host.Run(1);
		Tap("END", "button-restart");
		Host.Run(1);
		Assert.Equal(new[] { "end", "scene-0-4" }, scenes.ToArray());
	}

	[Fact]
	public void MusicAndSoundButtonsMuteUnmuteAndSave() {
		TestWorld.Reset();
		// The first call loads the level select scene and the second reuses it, since LEVEL-SELECT
		// is then found.
		GameObject music = LevelBoard.LevelSelect("button-music"), sound = LevelBoard.LevelSelect("button-sound");

		LevelBoard.Tap(music);
		LevelBoard.Tap(sound);
		// One tap of each turns both off: the manager and ObjBase report mute, and the saved
		// account has music and sound false.
		Assert.True(SoundManager.MANAGER.isMuted());
		Assert.True(ObjBase.mute);
		RecordAccount saved = TestWorld.Saved();
		Assert.False(saved.music);
		Assert.False(saved.sound);

		LevelBoard.Tap(music);
		LevelBoard.Tap(sound);
		// A second tap of each restores sound, and the account's music state follows.
		Assert.False(SoundManager.MANAGER.isMuted());
		Assert.False(ObjBase.mute);
		Assert.True(ACCOUNT.GetMusicState());

		// muted elsewhere: the button follows
		SoundManager.MANAGER.Mute();
		Host.Frame();
		Assert.False(music.GetComponent<ControlMusic>().GetState());
	}

	[Fact]
	public void LevelSelectOpensATappedLevelOnceItHasClosedAndStartsNothing() {
		TestWorld.Reset();
		AnalyticsAgent.Events.Clear();
		GameObject cell = LevelBoard.LevelSelect("level-1");
		Assert.False(LevelBoard.LevelSelect("level-2").GetComponent<Collider>().enabled);	// locked
		List<string> scenes = new List<string>();
		// Loads for real, so LEVEL-SELECT is unloaded and its absence can be asserted.
		Host.SceneLoader = name => { scenes.Add(name); Scenes.Load(name); };

		LevelBoard.Tap(cell);
		LevelBoard.Tap(cell);					// again while the darkness rises
		Host.Run(1);
		// Only one load is recorded although the cell was tapped twice.
		Assert.Equal(new[] { "scene-0-1" }, scenes.ToArray());
		Assert.Null(GameObject.Find("LEVEL-SELECT"));
		// Events were cleared at the top, so this checks only this level select, which raises no
		// Level.Start.
		Assert.DoesNotContain(AnalyticsAgent.Events, e => e.name == "Level.Start");
	}

	[Fact]
	public void NoLifeMenuBuysLivesForCoinsOrAsksForThem() {
		TestWorld.Reset();
		// Money is taken down by its own amount and lives are spent to zero, so the level opens on
		// the no-life menu.
		ACCOUNT.DecMoney(ACCOUNT.GetMoney());
		while (ACCOUNT.GetLife() > 0) ACCOUNT.SpendLife();
		StartLevel();

		Tap("MENU-NOLIFE", "button-buy");
		Assert.NotNull(GameObject.Find("MENU-NO-MONEY"));
		Assert.Equal(0, ACCOUNT.GetLife());

		Tap("MENU-NO-MONEY", "button-close");
		// LIFE_COST + 1 coins: after the purchase exactly one coin is left, as asserted below.
		ACCOUNT.AddChest(new RecordChest { money = new Money { ingame = BALLANCE.LIFE_COST + 1 } });
		Tap("MENU-NOLIFE", "button-buy");			// enough coins: lives bought, the intro opens
		Host.Run(1);
		// The purchase refills lives to MAX_LIFE rather than adding one.
		Assert.Equal(BALLANCE.MAX_LIFE, ACCOUNT.GetLife());
		Assert.Equal(1, ACCOUNT.GetMoney().ingame);
		Assert.NotNull(GameObject.Find("MENU-INTRO"));
	}

	[Fact]
	public void NullMessageIsHarmless() {
		TestWorld.Reset();
		Game game = StartLevel();
		// A null message must not close the intro menu.
		game.SendMessage(null);
		Host.Frame();
		Assert.NotNull(GameObject.Find("MENU-INTRO"));
	}

	[Fact]
	public void FormatStringWrapsAtSpaces() {
		TestWorld.Reset();
		// Width 7: "one two" is exactly 7 and fits, "three" starts a new line, "longword" is 8 and
		// stays whole on its own line, and "x" follows on the next.
		Assert.Equal("one two\nthree\nlongword\nx", PUBLIC.formatString("one two three longword x", 7));
		// An existing newline is kept and neither line reaches 10, so the text comes back
		// unchanged.
		Assert.Equal("a b\nc", PUBLIC.formatString("a b\nc", 10));
		Assert.Null(PUBLIC.formatString(null, 5));
		StringLocalized s = new StringLocalized { ru = "aa bb", en = "cc dd" };
		// The StringLocalized overload rewrites both ru and en in place; width 3 splits each
		// two-word text at its space.
		PUBLIC.FormatString(s, 3);
		Assert.Equal("aa\nbb", s.ru);
		Assert.Equal("cc\ndd", s.en);
	}

	[Fact]
	public void SortByIndexOrdersByNameNumber() {
		TestWorld.Reset();
		GameObject[] objs = { new GameObject("heart-3"), new GameObject("txt"), new GameObject("heart-1"), new GameObject("heart-2") };
		string[] names = System.Array.ConvertAll(PUBLIC.SortByIndex(objs), o => o.name);
		// Numbered names sort by their number, and the name without a number ends up last.
		Assert.Equal(new[] { "heart-1", "heart-2", "heart-3", "txt" }, names);
	}
}
