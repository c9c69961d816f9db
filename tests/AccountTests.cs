using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The account, the records and the balance: lives, a saved win, the balance load,
/// the saved localization, chest and home counts.
/// </summary>
public class AccountTests {
	// An account saved by an earlier session, in the current save folder.
	static void SaveAccount(int life, double spentSecondsAgo) {
		XMLStoreClass.Save(new RecordAccount() { life = life, lifeSpendTime = DateTime.UtcNow.AddSeconds(-spentSecondsAgo).ToFileTimeUtc() }, "0-account.xml");
	}

	static GameObject Child(GameObject parent, string name) {
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent.transform;
		return obj;
	}

	static int HeartsOn(ControlLife control) {
		int n = 0;
		foreach (SpriteRenderer r in control.GetComponentsInChildren<SpriteRenderer>())
			if (r.sprite == control.heartOn) n++;
		return n;
	}

	[Fact]
	public void LivesAreRestoredOverTimeAndShownWithCountdown() {
		TestWorld.Reset();
		SaveAccount(3, 95);
		ObjBase.initROOT();
		GameObject lives = new GameObject("lives");
		for (int i = 1; i <= BALLANCE.MAX_LIFE; i++)
			Child(lives, "heart" + i).AddComponent<SpriteRenderer>();
		ObjectText txt = Child(lives, "txt").AddComponent<ObjectText>();
		ControlLife control = lives.AddComponent<ControlLife>();
		control.heartOn = new Sprite();
		control.heartOff = new Sprite();
		Host.Frame();
		Assert.Equal(3, HeartsOn(control));
		int left = BALLANCE.LIFE_RESTORE_TIME - 95;
		string[] shown = { (left / 60).ToString("00") + ":" + (left % 60).ToString("00"), ((left - 1) / 60).ToString("00") + ":" + ((left - 1) % 60).ToString("00") };
		Assert.Contains(txt.text, shown);

		// a level starts (Game spends a life), then it is won (GameMatch3 gives it back)
		ACCOUNT.SpendLife();
		Host.Frame();
		Assert.Equal(2, HeartsOn(control));
		ACCOUNT.AddLife();
		Assert.Equal(3, ACCOUNT.GetLife());

		// another player's save: one life, two restore times and a bit ago -> LifeManager adds two
		Host.PersistentDataPath = Directory.CreateTempSubdirectory("garden-tests").FullName;
		SaveAccount(1, 2 * BALLANCE.LIFE_RESTORE_TIME + 95);
		Host.Frame();
		Host.Frame();
		Assert.Equal(3, HeartsOn(control));
		Assert.InRange(LifeManager.GetLifeSeconds(), 95, 100);		// the 95 s left over count toward the next
		Assert.Contains(txt.text, shown);
	}

	[Fact]
	public void LifeRestoredOrRegainedAtAWinIsSaved() {
		TestWorld.Reset();
		SaveAccount(3, BALLANCE.LIFE_RESTORE_TIME + 5);
		LevelBoard.Build(LevelBoard.Level(1, 1, 2, 3, LevelTests.Goal(3)), LevelTests.LINE);
		Assert.Equal(4, TestWorld.Saved().life);
		LevelBoard.Start();
		LevelBoard.Swipe(2, 1, 0, 1);
		Host.Run(3f);
		Assert.Equal(4, TestWorld.Saved().life);
	}

	[Fact]
	public void WinAwardAndResultsAreReadBackAfterRestart() {
		string dir = TestWorld.Reset();
		// what Game.GameWin and GameFail do
		RecordAward award = BALLANCE.GetAward("scene-0-4", 3);
		ACCOUNT.AddAward(award);
		ACCOUNT.AddResults("scene-0-4", 3);
		ACCOUNT.AddResults("scene-0-5", 0);
		ACCOUNT.AddResults("scene-0-5", 0);
		ACCOUNT.Save();

		// restart: a fresh start reads the saved file
		string dir2 = TestWorld.Reset();
		File.Copy(Path.Combine(dir, "0-account.xml"), Path.Combine(dir2, "0-account.xml"));
		Assert.Equal(3, ACCOUNT.GetStars("scene-0-4"));
		Assert.Equal(3, ACCOUNT.GetMoney().ingame);
		Assert.Equal(1, ACCOUNT.GetMoney().special);
		Assert.Equal(1, ACCOUNT.GetWeapon(Match3Item.Type.BARASH));
		Assert.Equal(2, ACCOUNT.GetFailsInRow("scene-0-5"));
		Assert.Equal(4, LEVELS.GetLastLevelIndex());
		// the same stars again earn no coins and no hero
		RecordAward again = BALLANCE.GetAward("scene-0-4", 3);
		Assert.Equal(0, again.money.ingame);
		Assert.Equal(Match3Item.Type.NONE, again.person);
	}

	// Root.Awake loads the balance; the answer is read within the first frames.
	static RecordData Boot() {
		Host.Reset();
		ObjBase.initROOT();
		Host.Run(1f);
		return BALLANCE.GetBallance();
	}

	// A server that answers every request with this body, after a delay in real time.
	static HttpListener Serve(string body, int delayMs = 0) {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", DataServer.HOST + "=127.0.0.1:" + port);
		new Thread(() => {
			try {
				while (true) {
					HttpListenerContext c = listener.GetContext();
					Thread.Sleep(delayMs);
					byte[] b = Encoding.ASCII.GetBytes(body);
					c.Response.OutputStream.Write(b, 0, b.Length);
					c.Response.Close();
				}
			} catch (Exception) { }
		}) { IsBackground = true }.Start();
		return listener;
	}

	[Fact]
	public void BalanceComesFromServerIsKeptAndFallsBack() {
		TestWorld.Reset();
		DataServer server = DataServer.Start();
		Assert.Equal(1500, Boot().lrt);
		server.Stop();
		Assert.Equal(1500, TestWorld.Saved().data.lrt);

		// an answer that does not decrypt: the account's copy
		HttpListener junk = Serve("not-the-data-format");
		Assert.Equal(1500, Boot().lrt);
		junk.Close();

		// no server: the defaults
		Assert.Equal(30 * 60, Boot().lrt);

		// an answer later than the 5 s timeout: the defaults stay, the late answer is dropped
		TestWorld.Reset();
		HttpListener slow = Serve(XMLStoreClass.ToStringEncrypted(new RecordData { lrt = 1500 }), 4000);
		Boot();
		Host.Run(5f);
		Thread.Sleep(1500);
		Host.Run(0.5f);
		slow.Close();
		Assert.Equal(30 * 60, BALLANCE.GetBallance().lrt);
		Assert.Null(TestWorld.Saved()?.data);
	}

	[Fact]
	public void SavedLocalizationReplacesTableAndAbsentKeyFallsBack() {
		TestWorld.Reset();
		XMLStoreClass.Save(new StringLocalized[] { new StringLocalized() { key = "score", en = "points", ru = "очки" } }, "0-localizations.xml");
		PUBLIC.language = Language.English;
		Assert.Equal("points", RecordLocalization.getStringLoc("score").getString());
		Assert.Equal("h.", RecordLocalization.getStringLoc("hour").getString());
		PUBLIC.language = Language.Russian;
		Assert.Equal("очки", RecordLocalization.getStringLoc("score").getString());

		// without a saved file the built-in table is used and saved for the next start
		TestWorld.Reset();
		Assert.Equal("баллы", RecordLocalization.getStringLoc("score").getString());
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "0-localizations.xml")));
	}

	[Fact]
	public void ChestAndHomeCountsFollowTheAccount() {
		TestWorld.Reset();
		GameObject home = LevelBoard.LevelSelect("HOME");
		// a new player's chests are open, the homes are not bought
		Assert.Equal("3", LevelBoard.Text("CHEST"));
		Assert.Equal(" ", LevelBoard.Text("HOME"));

		// a chest brings the cubes Ezhik's home costs (MenuRewardedVideo adds it): the level select asks for the ready menu
		ACCOUNT.AddChest(new RecordChest() { type = RecordChest.Type.SILVER, money = BALLANCE.GetHomeCost(RecordChest.Type.EZHIK) });
		Host.Run(1.1f);
		Assert.Equal("1", LevelBoard.Text("HOME"));
		Assert.NotNull(GameObject.Find("MENU-HOME-READY"));

		LevelBoard.Tap(home);
		Host.Run(1);
		Assert.Equal("homes", Scenes.Current);
	}

	[Fact]
	public void ResultsKeepBestStarsAndAWinEndsTheFailRow() {
		TestWorld.Reset();
		ACCOUNT.AddResults("scene-0-1", 3);
		ACCOUNT.AddResults("scene-0-1", 1);
		ACCOUNT.AddResults("scene-0-2", 0);
		ACCOUNT.AddResults("scene-0-2", 2);
		Assert.Equal(0, ACCOUNT.GetFailsInRow("scene-0-2"));
		Assert.Equal(5, ACCOUNT.GetStars());
	}

	[Fact]
	public void LastFreeLevelIsFreeAndLivesStopAtTheMaximum() {
		TestWorld.Reset();
		Assert.True(LEVELS.IsFreeLevel(ACCOUNT.FREE_LEVELS_COUNTS[0] - 1));
		ACCOUNT.AddLife(5);
		Assert.Equal(BALLANCE.MAX_LIFE, ACCOUNT.GetLife());
	}
}
