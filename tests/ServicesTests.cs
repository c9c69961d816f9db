/*
 * Runs the game's services against the engine and checks what they do: level analytics, the
 * full-version purchase gate, rewarded-video chests and the other-apps menu. StartRoot boots ROOT
 * for one frame, and PlayLevel builds a Game for a chosen level and starts it. Each test reads the
 * results through AnalyticsAgent.Events, the recorded scene names, the account and the menu
 * objects. The other-apps test talks to a local DataServer and stops it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Analytics;
using Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// Services: analytics events, the purchase gate, the rewarded-video chest, the served balance
/// and the other-apps menu.
/// </summary>
public class ServicesTests {
	static Root StartRoot() {
		ObjBase.initROOT();
		// One frame lets ROOT's components start before Root is read.
		Host.Frame();
		return ObjBase.ROOT.GetComponent<Root>();
	}

	// Frames until the condition holds, giving the local server real time to answer.
	static void RunUntil(System.Func<bool> done) {
		// Waits at most 120 frames of about 5 ms each, then returns even if done never holds, and
		// leaves the failure to the asserts that follow.
		for (int i = 0; i < 120 && !done(); i++) {
			Host.Frame();
			Thread.Sleep(5);
		}
	}

	// A level scene (the last one goes), started from its intro.
	static Game PlayLevel(int index) {
		// Only one Game is current at a time, so the previous one is killed first.
		if (Game.GetCurrGame() != null)
			Game.GetCurrGame().Kill();
		Game.SetCurrLevel(LEVELS.GetLevel(index));
		GameObject obj = new GameObject("game");
		// The object is inactive while the win and fail messages are set, so the component sees
		// them when it is enabled.
		obj.SetActive(false);
		Game game = obj.AddComponent<Game>();
		game.messageToWin = "WIN";
		game.messageToFail = "FAIL";
		obj.SetActive(true);
		// Two seconds for the intro before the start message.
		Host.Run(2);
		game.SendMessage(Menu.MENU_MESSAGE_START);
		return game;
	}

	static string Text(GameObject item, string name) {
		return ObjBase.findWithNameDeep(item, name).GetComponent<ObjectText>().text;
	}

	[Fact]
	public void LevelStartWinFailAndAbortReachAnalytics() {
		TestWorld.Reset();
		Root root = StartRoot();
		AnalyticsAgent.Events.Clear();

		PlayLevel(0);
		root.MessageManager("WIN");
		PlayLevel(1);
		root.MessageManager("FAIL");
		PlayLevel(2);
		root.MessageManager("MENU_MESSAGE_MAIN");
		// a level out of time fails once: a win message after it counts no more
		LEVELS.GetLevel(3).timeCooper = 1;
		try {
			PlayLevel(3);
			Host.Run(1.5f);
			root.MessageManager("WIN");
		} finally {
			// Level records persist between tests, so the limit is restored even if the test
			// fails.
			LEVELS.GetLevel(3).timeCooper = 0;
		}

		// Levels at indexes 0 to 3 report as scene-0-1 to scene-0-4.
		string[] got = AnalyticsAgent.Events.Select(e => e.name + " " + e.parameters["level"]).ToArray();
		Assert.Equal(new[] {
			"Level.Start scene-0-1", "Level.Complete scene-0-1", "Level.Start scene-0-2", "Level.Failed scene-0-2",
			"Level.Start scene-0-3", "Level.Abort scene-0-3", "Level.Start scene-0-4", "Level.Failed scene-0-4"
		}, got);
		// Events[1] is the win of the first level.
		Assert.Equal("1", AnalyticsAgent.Events[1].parameters["stars"]);
	}

	[Fact]
	public void LevelsPastTheFreeTierOpenOnlyAfterTheStoreSaysBought() {
		TestWorld.Reset();
		StartRoot();
		List<string> scenes = new List<string>();
		// Loading a scene only records its name.
		Host.SceneLoader = name => scenes.Add(name);
		// The first level past the free count.
		RecordLevel locked = LEVELS.GetLevel(ACCOUNT.FREE_LEVELS_COUNTS[0]);

		IAB.Init();
		// IAB.Init comes first so that the gate reads the store's current purchase state.
		Root.OpenGame(locked);
		Host.Frame();
		Assert.StartsWith("purchase-", scenes.Last());
		Assert.False(ACCOUNT.IsFull());

		BillingStore.SetBought(IAB.SKU_FULL, true);
		try {
			IAB.Init();
			Root.OpenGame(locked);
			Host.Frame();
			Assert.Equal(locked.visual, scenes.Last());
		} finally {
			// The store's purchase state outlives the test, so it is cleared in the finally block.
			BillingStore.SetBought(IAB.SKU_FULL, false);
		}
	}

	[Fact]
	public void ASavedFullVersionWithoutThePurchaseIsTakenBackAtStart() {
		TestWorld.Reset();
		ACCOUNT.SetVersion(RecordAccount.Version.FULL);
		ACCOUNT.Save();
		StartRoot();
		Assert.False(ACCOUNT.IsFull());
	}

	[Fact]
	public void AVideoShownBeforeItLoadedRewardsNothing() {
		TestWorld.Reset();
		float amount = -1;
		AD.Activate(AD.AdNet.NET2);
		// NET2 is shown with no load time given, and the callback receives 0.
		AD.ShowRewardedVideo(a => amount = a);
		Host.Frame();
		Assert.Equal(0, amount);
	}

	[Fact]
	public void ChestTakenOnTheLevelSelectIsAddedAndOpensAgainAfterItsTime() {
		TestWorld.Reset();
		GameObject chest = LevelBoard.LevelSelect("CHEST");
		AD.Activate(AD.AdNet.UNITY);
		Host.Run(Advertisement.LOAD_TIME + 0.5f);
		Assert.True(AD.HasRewardedVideo());
		AnalyticsAgent.Events.Clear();
		Money before = ACCOUNT.GetMoney();
		// Negative weapon counts are clamped to zero before summing.
		int heroesBefore = Match3Item.GetWeaponTypes().Sum(t => Mathf.Max(0, ACCOUNT.GetWeapon(t)));

		LevelBoard.Tap(chest);
		GameObject menu = GameObject.Find("MENU-CHESTS");
		LevelBoard.Tap(ObjBase.findWithNameDeep(menu, "button-ok"));
		Host.Run(Advertisement.VIDEO_LENGTH);
		GameObject content = menu.GetComponentInChildren<ChestContent>().gameObject;
		LevelBoard.Tap(content);

		Money after = ACCOUNT.GetMoney();
		int heroesAfter = Match3Item.GetWeaponTypes().Sum(t => Mathf.Max(0, ACCOUNT.GetWeapon(t)));
		// Each reward panel is visible exactly when its amount grew.
		Assert.Equal(after.ingame > before.ingame, ObjBase.findWithNameDeep(content, "INGAME").activeSelf);
		Assert.Equal(after.special > before.special, ObjBase.findWithNameDeep(content, "SPECIAL").activeSelf);
		Assert.Equal(heroesAfter > heroesBefore, ObjBase.findWithNameDeep(content, "WEAPON").activeSelf);
		Assert.True(after.ingame + after.special + heroesAfter > before.ingame + before.special + heroesBefore);
		Assert.True(menu == null);
		Assert.Equal(new[] { "AD.Propose", "AD.Show", "AD.Complete" }, AnalyticsAgent.Events.Select(e => e.name));
		// the taken chest opens again after its type's time
		RecordChest.Type taken = new[] { RecordChest.Type.COOPER, RecordChest.Type.SILVER, RecordChest.Type.GOLDEN }.Single(t => ChestManager.GetChestSeconds(t) > 0);
		// Its remaining time has to be within five seconds of the maximum for its type.
		Assert.InRange(ChestManager.GetChestSeconds(taken), BALLANCE.GetChestOpenTimeMax(taken) - 5, BALLANCE.GetChestOpenTimeMax(taken));
		Host.Frame();
		Assert.Equal("2", LevelBoard.Text("CHEST"));
	}

	[Fact]
	public void OtherAppsMenuPagesTheListWithoutThisGameAndOpensATappedApp() {
		TestWorld.Reset();
		DataServer server = DataServer.Start();
		try {
			StartRoot();
			GameObject menu = PUBLIC.OpenMenu("MENU-OTHER-APPS");
			GameObject loading = ObjBase.findWithNameDeep(menu, "loading");
			RunUntil(() => !loading.activeSelf);
			GameObject[] items = { ObjBase.findWithNameDeep(menu, "app-1"), ObjBase.findWithNameDeep(menu, "app-2"), ObjBase.findWithNameDeep(menu, "app-3") };
			// A page shows three apps.
			Assert.Equal(new[] { "App One", "App Two", "App Three" }, items.Select(i => Text(i, "txt-name")));

			LevelBoard.Tap(ObjBase.findWithNameDeep(menu, "button-right"));
			Assert.Equal("App Five", Text(items[0], "txt-name"));
			// The second page holds only App Five, so the list has five entries and one of them is
			// left out.
			Assert.False(items[1].activeSelf);

			// The stand-in's Application.OpenURL logs the URL.
			StringWriter log = new StringWriter();
			TextWriter console = Console.Out;
			// The console is captured to read the logged URL, and restored in finally.
			Console.SetOut(log);
			try {
				LevelBoard.Tap(items[0]);
			} finally {
				Console.SetOut(console);
			}
			Assert.Contains("OpenURL: https://play.example/store/apps/details?id=app.five", log.ToString());
			LevelBoard.Tap(ObjBase.findWithNameDeep(menu, "button-close"));
			// Closing destroys the menu, which Unity's == reports as null.
			Assert.True(menu == null);
		} finally {
			server.Stop();
		}
	}
}
