/*
 * Plays whole levels on fixed 5x5 boards given as letter rows, checking what a swipe, tap or
 * weapon drag does to the board, the step counter, the account and the menus. Each test resets the
 * world, builds a level with LevelBoard.Level and Build, starts it (which spends one life and
 * closes the intro), acts, then advances the host before asserting. Goal 3 matches the
 * three-pumpkin line of LINE, while tests that must keep playing ask for 10 pumpkins. Checks for
 * destroyed objects use Unity's == null, not Assert.Null.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level through GameMatch3 as the game joins it: swipes, goals, end menus, heroes,
/// the weapon panel, hints, remix and the auto-pilot.
/// </summary>
public class LevelTests {
	// (2,1) swiped down makes a line of three pumpkins (P) in row 2
	internal static readonly string[] LINE = { "PWSPW", "WSPWS", "PPSQE", "SQESQ", "QEQES" };
	// (2,1) swiped down makes a line of four pumpkins: a BARASH
	static readonly string[] FOUR = { "WSQWS", "SQPSQ", "PPQPE", "QESEW", "EWEQS" };
	// no swap makes a line
	static readonly string[] STUCK = { "PWSQE", "SQEPW", "EPWSQ", "WSQEP", "QEPWS" };

	/// <summary>
	/// A one-entry goal: the given number of pumpkins.
	/// </summary>
	internal static Dictionary<Match3Item.Type, int> Goal(int pumpkins) {
		return new Dictionary<Match3Item.Type, int> { { Match3Item.Type.PUMPKIN, pumpkins } };
	}

	/// <summary>
	/// Build makes the level current and lays out the rows; Start taps the intro's start button, so
	/// the returned game is already in play.
	/// </summary>
	static GameMatch3 Play(RecordLevel level, string[] board) {
		GameMatch3 game = LevelBoard.Build(level, board);
		LevelBoard.Start();
		return game;
	}

	[Fact]
	public void SwipedLineBurnsFliesToGoalAndRefills() {
		TestWorld.Reset();
		// Five steps, copper, silver and gold scores of 100, 200 and 300, and a goal of 3
		// pumpkins.
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(3)), LINE);
		Assert.Equal(BALLANCE.MAX_LIFE - 1, ACCOUNT.GetLife());
		// Cell (0,2) is a P in row 2 "PPSQE"; swiping the P at (2,1) down onto the S at (2,2)
		// gives PPP in columns 0 to 2.
		GameObject pumpkin = Program.Matrix().GetCell(0, 2).GetItemMatch3().item;
		Vector3 goal = GameObject.Find("PROGRESS").transform.position;
		// Distance to the PROGRESS counter before the swipe; after 0.3 it must be smaller, so the
		// pumpkin moves toward the goal before it is destroyed.
		float before = (pumpkin.transform.position - goal).magnitude;
		LevelBoard.Swipe(2, 1, 0, 1);
		Host.Run(0.3f);
		Assert.True((pumpkin.transform.position - goal).magnitude < before);
		Host.Run(2f);
		// Unity's overloaded == reports a destroyed object as null; Assert.Null would still see
		// the C# reference.
		Assert.True(pumpkin == null);
		// One of 5 steps spent, the goal counter down from 3 to 0, and every cell refilled.
		Assert.Equal("4", LevelBoard.Text("txt-steps"));
		Assert.Equal("0", LevelBoard.Text("PROGRESS"));
		Assert.Equal(0, Program.Matrix().GetFreeCellsCount());
	}

	[Fact]
	public void GoalsOnLastStepWinWithStars() {
		string dir = TestWorld.Reset();
		// One step and star scores of 1, 2 and 3, so the single swipe uses the last step and
		// passes the gold score.
		Play(LevelBoard.Level(1, 1, 2, 3, Goal(3)), LINE);
		LevelBoard.Swipe(2, 1, 0, 1);
		Host.Run(3f);
		// The result is also saved: the account file appears in the directory Reset returned.
		Assert.Equal(3, ACCOUNT.GetStars("scene-0-1"));
		Assert.Equal(3, ACCOUNT.GetMoney().ingame);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dir, "0-account.xml")));
		Assert.NotNull(GameObject.Find("MENU-WIN"));
	}

	[Fact]
	public void NoStepsLeftFailsAndBuysStepsForCoins() {
		TestWorld.Reset();
		// With one step and a goal of 10, the line of three leaves the goal unmet and MENU-FAIL
		// opens.
		Play(LevelBoard.Level(1, 100, 200, 300, Goal(10)), LINE);
		LevelBoard.Swipe(2, 1, 0, 1);
		Host.Run(2f);
		Assert.NotNull(GameObject.Find("MENU-FAIL"));
		// With no coins the buy opens the no-money menu instead.
		LevelBoard.Tap(GameObject.Find("button-buy"));
		Assert.NotNull(GameObject.Find("MENU-NO-MONEY"));
		LevelBoard.Tap(GameObject.Find("button-close"));
		// Exactly EXTRA_STEPS_COST coins, so the next buy leaves 0 and the counter shows
		// EXTRA_STEPS_COUNT.
		ACCOUNT.AddAward(new RecordAward { money = new Money { ingame = BALLANCE.EXTRA_STEPS_COST } });
		LevelBoard.Tap(GameObject.Find("button-buy"));
		Host.Run(2f);
		Assert.Null(GameObject.Find("MENU-FAIL"));
		Assert.Equal(0, ACCOUNT.GetMoney().ingame);
		Assert.Equal(BALLANCE.EXTRA_STEPS_COUNT.ToString(), LevelBoard.Text("txt-steps"));
	}

	[Fact]
	public void FourLineMakesHeroWhoseSwipeBurnsItsPattern() {
		TestWorld.Reset();
		// Swiping the P at (2,1) down onto the Q at (2,2) turns row 2 "PPQPE" into PPPP: four in a
		// row.
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(10)), FOUR);
		LevelBoard.Swipe(2, 1, 0, 1);
		Host.Run(0.2f);
		Assert.NotNull(GameObject.Find("sun(Clone)"));
		Host.Run(1f);
		// The BARASH is created at (2,2), where the swiped piece landed.
		Assert.Equal(Match3Item.Type.BARASH, LevelBoard.At(2, 2));
		// The hero's about menu holds play until its close button is tapped.
		Assert.NotNull(GameObject.Find("MENU-WEAPON-ABOUT"));
		LevelBoard.Tap(GameObject.Find("button-close"));
		Host.Run(2f);
		// A hero made on the board is not added to the stored weapons.
		Assert.Equal(0, ACCOUNT.GetWeapon(Match3Item.Type.BARASH));
		Index hero = Program.Matrix().GetCells(Match3Item.Type.BARASH)[0].GetIndex();
		// The piece two columns left of the hero, in the direction of the coming swipe, must burn.
		GameObject ahead = Program.Matrix().GetCell(hero.i - 2, hero.j).GetItemMatch3().item;
		LevelBoard.Swipe(hero.i, hero.j, -1, 0);
		Host.Run(3f);
		// GetCells returns null, not an empty list, once no BARASH is left.
		Assert.Null(Program.Matrix().GetCells(Match3Item.Type.BARASH));
		Assert.True(ahead == null);
		// Two steps spent: one for the line of four, one for the hero's swipe.
		Assert.Equal("3", LevelBoard.Text("txt-steps"));
	}

	/// <summary>
	/// Collects all 25 board pieces, column by column.
	/// </summary>
	static List<GameObject> Items() {
		List<GameObject> items = new List<GameObject>();
		for (int i = 0; i < 5; i++)
			for (int j = 0; j < 5; j++)
				items.Add(Program.Matrix().GetCell(i, j).GetItemMatch3().item);
		return items;
	}

	[Fact]
	public void StoredHeroDraggedFromPanelReplacesItemAndIsSpent() {
		TestWorld.Reset();
		// One PIN in stock, so the panel shows one icon, and using it empties both.
		ACCOUNT.AddWeapon(Match3Item.Type.PIN, 1);
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(10)), LINE);
		GameObject icon = GameObject.Find("WEAPON").transform.GetChild(0).gameObject;
		Vector3 to = Program.Matrix().GetCell(2, 2).cell.transform.position;
		// The offset is the vector from the icon to cell (2,2), so the finger lifts over that
		// cell.
		LevelBoard.Drag(icon.transform.position, to.x - icon.transform.position.x, to.y - icon.transform.position.y);
		Host.Run(2f);
		Assert.Equal(Match3Item.Type.PIN, LevelBoard.At(2, 2));
		Assert.Equal(0, ACCOUNT.GetWeapon(Match3Item.Type.PIN));
		Assert.Equal(0, GameObject.Find("WEAPON").transform.childCount);
	}

	[Fact]
	public void StoredHeroDroppedOnBossOrLockedGoesBackUnspent() {
		TestWorld.Reset();
		ACCOUNT.AddWeapon(Match3Item.Type.PIN, 2);
		// Row 2 "PP1QE" puts a boss frog at (2,1) and a LOCKED1 piece at (2,2).
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(10)), new[] { "PWSPW", "WSFWS", "PP1QE", "SQESQ", "QEQES" });
		GameObject icon = GameObject.Find("WEAPON").transform.GetChild(0).gameObject;
		// Drops on (2,1), then on (2,2); the icon is found once because a refused drop leaves it
		// in the panel.
		for (int j = 1; j <= 2; j++) {
			Vector3 to = Program.Matrix().GetCell(2, j).cell.transform.position;
			LevelBoard.Drag(icon.transform.position, to.x - icon.transform.position.x, to.y - icon.transform.position.y);
			Host.Run(2f);
		}
		Assert.Equal(Match3Item.Type.BOSS_FROG, LevelBoard.At(2, 1));
		Assert.Equal(Match3Item.Type.LOCKED1, LevelBoard.At(2, 2));
		// Both refused drops leave the stock at 2.
		Assert.Equal(2, ACCOUNT.GetWeapon(Match3Item.Type.PIN));
	}

	[Fact]
	public void IdleBoardPulsesHint() {
		TestWorld.Reset();
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(10)), LINE);
		Assert.False(Program.Matrix().IsPulseMatch());
		Host.Run(5f);
		// No hint right after the start; after a 5 run with no move, the matrix reports a pulsing
		// match.
		Assert.True(Program.Matrix().IsPulseMatch());
		float scale = 0;
		for (int f = 0; f < 10; f++) {
			Host.Frame();
			foreach (GameObject item in Items())
				scale = Mathf.Max(scale, item.transform.localScale.x);
		}
		// Some piece must grow above 1.05 in scale within 10 frames, so the hint is a visible
		// animation, not only the flag.
		Assert.True(scale > 1.05f);
	}

	[Fact]
	public void BoardWithoutMoveRemixes() {
		TestWorld.Reset();
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(10)), STUCK);
		Host.Run(3f);
		// STUCK has no swap that makes a line; afterwards MatchSteps finds a move and no fail menu
		// opened, so the board was remixed instead of failing.
		Assert.True(Program.Matrix().MatchSteps() > 0);
		Assert.Null(GameObject.Find("MENU-FAIL"));
	}

	[Fact]
	public void GoalsMetEarlyOpenCompletionThenAutoPilotWins() {
		TestWorld.Reset();
		// Three steps and goal 3: the first swipe meets the goal with steps left, button-yes
		// accepts the completion offer, and the auto-pilot finishes the level with three stars.
		Play(LevelBoard.Level(3, 1, 2, 3, Goal(3)), LINE);
		LevelBoard.Swipe(2, 1, 0, 1);
		Host.Run(2f);
		LevelBoard.Tap(GameObject.Find("button-yes"));
		Host.Run(10f);
		Assert.Equal(3, ACCOUNT.GetStars("scene-0-1"));
		Assert.NotNull(GameObject.Find("MENU-WIN"));
	}

	[Fact]
	public void OpenMenuTakesEveryTouchUntilClosed() {
		TestWorld.Reset();
		ACCOUNT.AddWeapon(Match3Item.Type.PIN, 1);
		// Swapping the P at (3,2) with the E at (4,2) lines up P at (4,0), (4,1) and (4,2).
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(3)), new[] { "PWSQP", "WSQWP", "SQWPE", "QEPSQ", "EPQES" });
		// While the pause menu is open, the swipe and the weapon drag are both taken by the menu:
		// steps stay 5 and the PIN stays in stock.
		LevelBoard.Tap(GameObject.Find("button-pause"));
		LevelBoard.Swipe(3, 2, 1, 0);
		Vector3 icon = GameObject.Find("WEAPON").transform.GetChild(0).position, to = Program.Matrix().GetCell(4, 1).cell.transform.position;
		LevelBoard.Drag(icon, to.x - icon.x, to.y - icon.y);
		Host.Run(2f);
		LevelBoard.Tap(GameObject.Find("button-close"));
		Assert.Equal("5", LevelBoard.Text("txt-steps"));
		Assert.Equal(1, ACCOUNT.GetWeapon(Match3Item.Type.PIN));
		// Once the menu is closed, the same swipe makes its line and spends one step.
		LevelBoard.Swipe(3, 2, 1, 0);
		Host.Run(2f);
		Assert.Equal("4", LevelBoard.Text("txt-steps"));
	}

	[Fact]
	public void BackKeyOpensPause() {
		TestWorld.Reset();
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(3)), LINE);
		Assert.Null(GameObject.Find("MENU-PAUSE"));
		Input.PressKey(KeyCode.Escape);
		Host.Run(1f);
		Assert.NotNull(GameObject.Find("MENU-PAUSE"));
	}

	[Fact]
	public void SwapThatMakesNothingGoesBackAndSpendsNoStep() {
		TestWorld.Reset();
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(3)), LINE);
		// Pumpkin (0,0) and watermelon (1,0) make no line in row 0 or in either column when
		// swapped, so they swap back and steps stay 5.
		LevelBoard.Swipe(0, 0, 1, 0);
		Host.Run(1f);
		Assert.Equal(Match3Item.Type.PUMPKIN, LevelBoard.At(0, 0));
		Assert.Equal(Match3Item.Type.WATERMELON, LevelBoard.At(1, 0));
		Assert.Equal("5", LevelBoard.Text("txt-steps"));
	}

	[Fact]
	public void TappedHeroFiresWhereItStands() {
		TestWorld.Reset();
		// The b at (2,0) fires when tapped; the piece below it at (2,1) burns too and one step is
		// spent.
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(10)), new[] { "PWbPW", "WSPWS", "PPSQE", "SQESQ", "QEQES" });
		GameObject hero = Program.Matrix().GetCell(2, 0).GetItemMatch3().item;
		GameObject ahead = Program.Matrix().GetCell(2, 1).GetItemMatch3().item;
		LevelBoard.Tap(hero);
		Host.Run(3f);
		Assert.True(hero == null && ahead == null);
		Assert.Equal("4", LevelBoard.Text("txt-steps"));
	}

	[Fact]
	public void SwipedEzhikBurnsEveryPieceOfTheTypeItMet() {
		TestWorld.Reset();
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(10)), new[] { "eSEWQ", "WQSPE", "PWQES", "SPWQP", "QESWE" });
		// The strawberries are captured before the swipe because the refill puts new pieces in
		// those cells.
		List<GameObject> strawberries = Program.Matrix().GetCells(Match3Item.Type.STRAWBERRY).ConvertAll(c => c.GetItemMatch3().item);
		LevelBoard.Swipe(0, 0, 1, 0);
		Host.Run(3f);
		Assert.All(strawberries, s => Assert.True(s == null));
		Assert.Equal("4", LevelBoard.Text("txt-steps"));
	}

	[Fact]
	public void WeaponDroppedOffBoardGoesBackUnspent() {
		TestWorld.Reset();
		ACCOUNT.AddWeapon(Match3Item.Type.PIN, 1);
		Play(LevelBoard.Level(5, 100, 200, 300, Goal(10)), LINE);
		GameObject icon = GameObject.Find("WEAPON").transform.GetChild(0).gameObject;
		Vector3 from = icon.transform.localPosition;
		// A drag of 300 units upward ends off the board; right after the drag's single frame, the
		// icon is back at its local position.
		LevelBoard.Drag(icon.transform.position, 0, 300);
		Assert.Equal(from, icon.transform.localPosition);
		Assert.Equal(1, ACCOUNT.GetWeapon(Match3Item.Type.PIN));
		// The refused drop leaves play working: a normal swipe still spends a step.
		LevelBoard.Swipe(2, 1, 0, 1);
		Host.Run(2f);
		Assert.Equal("4", LevelBoard.Text("txt-steps"));
	}
}
