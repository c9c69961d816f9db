/*
 * Builds small match-3 boards from rows of letters and checks the rules a Match3Matrix applies to
 * them: swaps, burns, hero creation, burn shapes, the item generator, move search, special items
 * and scoring. Board turns the rows into a matrix with one inactive template per fruit, adds a
 * positioned cell for every letter except '#', and uses Put to place a live item in each lettered
 * cell. Count copies one burn result into a new Match3Score to read a single type's tally. Every
 * test starts with TestWorld.Reset, and Host.Run or Host.Frame advances time where a cascade or an
 * animation has to finish.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The match-3 rules on a Match3Matrix of cells and items as GameMatch3 joins them.
/// </summary>
public class Match3Tests {
	/// <summary>
	/// The order fixes the letters: a SQUASH, b PUMPKIN, c WATERMELON, d STRAWBERRY, e EGGPLANT, f
	/// LEAF. The same array supplies Board's templates and the generator's fruit list.
	/// </summary>
	static readonly Match3Item.Type[] fruit = {
		Match3Item.Type.SQUASH, Match3Item.Type.PUMPKIN, Match3Item.Type.WATERMELON,
		Match3Item.Type.STRAWBERRY, Match3Item.Type.EGGPLANT, Match3Item.Type.LEAF };

	// One letter a cell: a..f fruit, S stone, D dry, K craft, 1..3 locked, F frog, C caterpillar,
	// B boss, '.' empty, '#' no cell.
	static Match3Item.Type TypeOf(char ch) {
		// Indexes by the letter's offset, so 'c' - 'a' = 2 gives WATERMELON.
		if (ch >= 'a' && ch <= 'f') return fruit[ch - 'a'];
		// Adds the digit's offset to LOCKED1, so '1' is LOCKED1 and '2' is the value after it. The
		// locked test expects that value to become LOCKED1 after one burn.
		if (ch >= '1' && ch <= '3') return Match3Item.Type.LOCKED1 + (ch - '1');
		switch (ch) {
			case 'S': return Match3Item.Type.STONE;
			case 'D': return Match3Item.Type.DRY;
			case 'K': return Match3Item.Type.CRAFT;
			case 'F': return Match3Item.Type.FROG;
			case 'C': return Match3Item.Type.CATERPILLAR;
			case 'B': return Match3Item.Type.BOSS_FROG;
		}
		// Board never passes '.' or '#' here, but any other unlisted letter ends as NONE.
		return Match3Item.Type.NONE;
	}

	static Match3Matrix Board(params string[] rows) {
		GameObject[] protos = new GameObject[fruit.Length];
		for (int n = 0; n < fruit.Length; n++)
			protos[n] = Proto(fruit[n]);
		Match3Matrix m = new GameObject("MATCH3-CONTROLLER").AddComponent<Match3Matrix>();
		// The width comes from the first row's length and the height from the number of rows. A
		// shorter row leaves its missing cells out, just as '#' does.
		m.Init(rows[0].Length, rows.Length, protos, null, null, null);
		for (int j = 0; j < rows.Length; j++)
			for (int i = 0; i < rows[j].Length; i++) {
				// '#' leaves that index without a cell, while '.' gets a cell with no item.
				if (rows[j][i] == '#') continue;
				GameObject go = new GameObject("cell");
				// Cells sit on an 85-unit grid with j growing downwards, so (2, 3) is at (170,
				// -255).
				go.transform.position = new Vector3(i * 85, -j * 85, 0);
				m.AddCell(i, j, new Match3Cell() { cell = go });
				if (rows[j][i] != '.') Put(m, i, j, TypeOf(rows[j][i]));
			}
		return m;
	}

	// an item template as a scene holds it: an inactive object with its ObjectMatch3Item
	static GameObject Proto(Match3Item.Type type) {
		GameObject go = new GameObject(type.ToString());
		go.AddComponent<ObjectMatch3Item>().type = type;
		go.SetActive(false);
		return go;
	}

	static Match3Item Put(Match3Matrix m, int i, int j, Match3Item.Type type) {
		// Each item comes from a new template, and only the copy is activated.
		GameObject obj = Object.Instantiate(Proto(type));
		obj.SetActive(true);
		Match3Item item = Match3Item.Create(type, obj);
		// Links the item back to its object's component, so each can reach the other.
		obj.GetComponent<ObjectMatch3Item>().itemMatch3 = item;
		m.AddItem(i, j, item);
		return item;
	}

	/// <summary>
	/// A new score for each call means the tally comes from this result alone.
	/// </summary>
	static int Count(Match3Result r, Match3Item.Type type) {
		Match3Score score = new Match3Score();
		score.Add(r);
		return score.GetScore(type);
	}

	[Fact]
	public void SwapMakingALineBurnsItAndTheCascadeRefills() {
		TestWorld.Reset();
		// Row 3 is "aacd". Swapping the 'a' at (2, 2) with the 'c' at (2, 3) completes three
		// SQUASH in that row. Indexes are (column, row).
		Match3Matrix m = Board("abcd", "cdef", "efab", "aacd");
		m.SwitchItems(new Index(2, 2), new Index(2, 3), true);
		Match3Result r = m.Burn(new Match3Cell[] { m.GetCell(2, 2), m.GetCell(2, 3) });
		Assert.Equal(3, Count(r, Match3Item.Type.SQUASH));
		// A plain line of three makes no hero, so persons stays null.
		Assert.Null(r.persons);
		// The three burned cells are now the only free ones.
		Assert.Equal(3, m.GetFreeCellsCount());

		bool done = false;
		m.SortCascade(null, 1, () => done = true, null);
		Host.Run(5f);
		Assert.True(done);
		Assert.Equal(0, m.GetFreeCellsCount());
		Assert.Equal(0, m.MatchCount());

		// a second cascade deals the generator's new list from its start
		for (int i = 0; i < 4; i++)
			m.GetCell(i, 0).EjectItem();
		Random.InitState(2);
		// With the same seed, GetItems predicts the cascade's choices: each planned item's cell
		// records where its type should land.
		List<Match3Item> plan = m.GetComponent<Match3Generator>().GetItems(m, new List<Match3Item>(System.Array.ConvertAll(fruit, t => Match3Item.Create(t))), null, 1);
		// The planned indexes are read before the cascade runs.
		List<Index> at = plan.ConvertAll(it => it.cell.GetIndex());
		Random.InitState(2);
		m.SortCascade(null, 1, null, null);
		Host.Run(5f);
		for (int k = 0; k < plan.Count; k++)
			Assert.Equal(plan[k].type, m.GetCell(at[k].i, at[k].j).GetItemType());
	}

	/// <summary>
	/// The listed cell is where the hero appears when the board burns without a swap: a four-line
	/// and a five-line at their third cell, an L at its corner (0, 2), a cross at its centre, and
	/// both T shapes at the middle of the top bar.
	/// </summary>
	[Theory]
	[InlineData(Match3Item.Type.BARASH, 2, 0, "aaaab/bcdec/cdefd")]
	[InlineData(Match3Item.Type.PIN, 2, 0, "aaaaa/bcdec/cdefd")]
	[InlineData(Match3Item.Type.BIBI, 0, 2, "abc/abd/aaa")]
	[InlineData(Match3Item.Type.SOVA, 1, 0, "aaa/bab/cac")]
	[InlineData(Match3Item.Type.KAR, 1, 1, "bab/aaa/cac")]
	[InlineData(Match3Item.Type.LOS, 1, 0, "aaa/bab/cac/dad")]
	public void LineOrShapeCreatesItsHero(Match3Item.Type hero, int hi, int hj, string rows) {
		TestWorld.Reset();
		Match3Matrix m = Board(rows.Split('/'));
		Match3Result r = m.Burn();
		// Assert.Single also checks that exactly one hero is made.
		Assert.Equal(hero, Assert.Single(r.persons).type);
		Assert.Same(m.GetCell(hi, hj), r.persons[0].cell);
		// The hero has to be both linked to the cell and placed in it.
		Assert.Same(r.persons[0], m.GetCell(hi, hj).GetItemMatch3());
		// person_cells[0] lists as many cells as the burn removed items.
		Assert.Equal(r.items.Count, r.person_cells[0].Length);
	}

	[Fact]
	public void HeroMadeBySwapAppearsInTheSwappedCell() {
		TestWorld.Reset();
		// Moving the 'a' from (1, 1) up to (1, 0) makes "aaaa". The BARASH appears at the swapped
		// cell (1, 0), not at the third cell of the line as in the no-swap case.
		Match3Matrix m = Board("abaa", "cade");
		m.SwitchItems(new Index(1, 0), new Index(1, 1), true);
		Match3Result r = m.Burn(new Match3Cell[] { m.GetCell(1, 0), m.GetCell(1, 1) });
		Assert.Equal(Match3Item.Type.BARASH, m.GetCell(1, 0).GetItemType());
		Assert.Equal(4, Count(r, Match3Item.Type.SQUASH));
	}

	/// <summary>
	/// The counts match the origin's own cell being left out. LINE_FORWARD covers (4, 3) to (6, 3)
	/// = 3, LINE_TOTAL the other six cells of the row, CROSS1 the row plus the column = 12, RANGE3
	/// the ring of eight, and CROSS3 three rows and three columns, 21 + 21 - 9 - 1 = 32.
	/// </summary>
	[Theory]
	[InlineData(Match3Action.BurnType.LINE_FORWARD, 3)]
	[InlineData(Match3Action.BurnType.LINE_TOTAL, 6)]
	[InlineData(Match3Action.BurnType.LINE_FORWARD3, 9)]
	[InlineData(Match3Action.BurnType.CROSS1, 12)]
	[InlineData(Match3Action.BurnType.LINE_T, 9)]
	[InlineData(Match3Action.BurnType.RANGE3, 8)]
	[InlineData(Match3Action.BurnType.CROSS3, 32)]
	[InlineData(Match3Action.BurnType.LINE_TOTAL3, 20)]
	[InlineData(Match3Action.BurnType.SAME, 9)]
	public void EachBurnTypeReachesItsCells(Match3Action.BurnType type, int count) {
		TestWorld.Reset();
		string[] rows = new string[7];
		for (int j = 0; j < 7; j++)
			for (int i = 0; i < 7; i++)
				rows[j] += (char)('a' + (i + 2 * j) % 6);
		Match3Matrix m = Board(rows);
		// from the middle (3, 3) to the right; (4, 3) holds EGGPLANT, nine on the board
		Match3Result r = m.TryBurn(3, 3, 1, 0, type, false);
		Assert.Equal(count, r.Count);
		// The origin keeps its item for every burn type.
		Assert.NotNull(m.GetCell(3, 3).GetItemMatch3());
		Assert.Null(m.GetCell(4, 3).GetItemMatch3());
		// LINE_FORWARD runs in one direction only, so the cell behind the origin is kept.
		if (type == Match3Action.BurnType.LINE_FORWARD)
			Assert.NotNull(m.GetCell(2, 3).GetItemMatch3());
	}

	[Fact]
	public void GeneratorPlantsTheAskedMovesAndNoReadyMatch() {
		TestWorld.Reset();
		// Six rows of six empty cells: 36 cells and no items.
		Match3Matrix m = Board("......", "......", "......", "......", "......", "......");
		List<Match3Item> protos = new List<Match3Item>();
		foreach (Match3Item.Type type in fruit)
			protos.Add(Match3Item.Create(type));
		// The last argument asks for three possible moves.
		List<Match3Item> items = m.gameObject.AddComponent<Match3Generator>().GetItems(m, protos, null, 3);
		// the board fills in the generator's order
		int n = 0;
		// SortProcess pulls one item per call, and n counts the calls.
		m.SortProcess(() => items[n++]);
		// 36 calls mean every cell was filled exactly once.
		Assert.Equal(36, n);
		Assert.Equal(0, m.MatchCount());
		// three planted near-matches of three types (two may share one swap)
		int types = 0;
		foreach (Match3Item.Type type in fruit)
			if (m.FindMatchSteps(new List<Match3Item.Type>() { type }) != null) types++;
		Assert.True(types >= 3);

		// no move asked on an empty board: every cell still gets a fruit
		m = Board("...", "...", "...");
		Assert.DoesNotContain(m.gameObject.AddComponent<Match3Generator>().GetItems(m, protos, null, 0), it => it.type == Match3Item.Type.XXX);
		// more craft types than free cells: the cell takes one of them
		m = Board("ab.", "cde", "fab");
		List<Match3Item> crafts = new List<Match3Item> { Match3Item.Create(Match3Item.Type.CRAFT), Match3Item.Create(Match3Item.Type.STONE) };
		Match3Item.Type got = Assert.Single(m.gameObject.AddComponent<Match3Generator>().GetItems(m, protos, crafts, 0)).type;
		Assert.True(got == Match3Item.Type.CRAFT || got == Match3Item.Type.STONE);
	}

	[Fact]
	public void MatchStepsFindMatchStepsAndFindStepAgree() {
		TestWorld.Reset();
		// This is the first test's board, which has one move: the swap at column 2.
		Match3Matrix m = Board("abcd", "cdef", "efab", "aacd");
		Assert.Equal(1, m.MatchSteps());
		Match3Cell[] cells = m.FindMatchSteps();
		// The two cells to swap come first, followed by the rest of the line they complete.
		Assert.Equal(new Match3Cell[] { m.GetCell(2, 2), m.GetCell(2, 3), m.GetCell(1, 3), m.GetCell(0, 3) }, cells);
		// No move matches PUMPKIN.
		Assert.Null(m.FindMatchSteps(new List<Match3Item.Type>() { Match3Item.Type.PUMPKIN }));
		// FindStep takes the first two cells of the list as the swap.
		Index[] step = Match3Action.FindStep(cells, true);
		Assert.Equal(new Index[] { new Index(2, 2), new Index(2, 3) }, step);
		m.SwitchItems(step[0], step[1], true);
		Assert.Equal(1, m.MatchCount());

		// With "abcd" as the last row, no swap makes a line.
		Match3Matrix none = Board("abcd", "cdef", "efab", "abcd");
		Assert.Equal(0, none.MatchSteps());
		Assert.Null(none.FindMatchSteps());
		// FindStep passes null through.
		Assert.Null(Match3Action.FindStep(null, true));
	}

	[Fact]
	public void FrogAndDryGoWithABurnBesideThemAndCount() {
		TestWorld.Reset();
		// "aaa" burns (1, 0) to (3, 0). F at (0, 0) and D at (2, 1) touch that line, but S at (2,
		// 2) touches none of it.
		Match3Matrix m = Board("Faaa", "bcDe", "cdSf");
		Match3Result r = m.Burn();
		Assert.Equal(1, Count(r, Match3Item.Type.FROG));
		Assert.Equal(1, Count(r, Match3Item.Type.DRY));
		Assert.Equal(3, Count(r, Match3Item.Type.SQUASH));
		Assert.Equal(Match3Item.Type.STONE, m.GetCell(2, 2).GetItemType());
		Assert.False(m.GetCell(2, 2).IsItemBurnable());
	}

	[Fact]
	public void BossLeavesAfterThreeBurnsBeside() {
		TestWorld.Reset();
		Match3Matrix m = Board("cac", "aBa", "cdc");
		// A burn beside the boss does not remove it.
		Assert.Equal(0, Count(m.TryBurn(0, 0, 1, 0, Match3Action.BurnType.LINE_FORWARD, false), Match3Item.Type.BOSS_FROG));
		Assert.Equal(Match3Item.Type.BOSS_FROG, m.GetCell(1, 1).GetItemType());
		// With the boss as the RANGE3 origin and the last argument true, the boss is counted once
		// and its cell is emptied.
		Match3Result r = m.TryBurn(1, 1, 0, 1, Match3Action.BurnType.RANGE3, true);
		Assert.Equal(1, Count(r, Match3Item.Type.BOSS_FROG));
		Assert.Null(m.GetCell(1, 1).GetItemMatch3());
	}

	[Fact]
	public void LockedOpensOneLevelPerBurnBeside() {
		TestWorld.Reset();
		// The locked item at (0, 0) sits beside "aaa" in row 0.
		Match3Matrix m = Board("2aaa", "bcde");
		Assert.False(m.GetCell(0, 0).IsItemMovable());
		m.Burn();
		Assert.Equal(Match3Item.Type.LOCKED1, m.GetCell(0, 0).GetItemType());
		// LINE_TOTAL down column 0 reaches (0, 0) again, which opens the last level.
		Match3Result r = m.TryBurn(0, 1, 0, 1, Match3Action.BurnType.LINE_TOTAL, true);
		Assert.Equal(1, Count(r, Match3Item.Type.LOCKED1));
		Assert.Null(m.GetCell(0, 0).GetItemMatch3());
	}

	[Fact]
	public void CaterpillarStepsOntoHarvestAndEatsIt() {
		TestWorld.Reset();
		// Stones on both neighbours leave the caterpillar nowhere to go, so DoAutoSteps returns
		// null.
		Match3Matrix m = Board("CS", "SS", "ab");
		Assert.Null(m.DoAutoSteps());
		m = Board("Cb", "SS");
		// The fruit's object is kept so that its removal can be checked later.
		GameObject eaten = m.GetCell(1, 0).GetItemMatch3().item;
		List<Match3Item> moved = m.DoAutoSteps();
		Assert.Equal(Match3Item.Type.CATERPILLAR, Assert.Single(moved).type);
		Assert.Same(moved[0], m.GetCell(1, 0).GetItemMatch3());
		Assert.Null(m.GetCell(0, 0).GetItemMatch3());
		Host.Frame();
		// Unity's overloaded == reports a destroyed object as null. The destruction shows after
		// the frame.
		Assert.True(eaten == null);
	}

	[Fact]
	public void CraftCountsWhenItReachesTheBottom() {
		TestWorld.Reset();
		Match3Matrix m = Board("Ka", "bc", "de");
		// Nothing craft is on the bottom row yet.
		Assert.Null(m.TicStep());
		// The cross through row 0 reaches the craft at (0, 0) but does not take it.
		Assert.Null(m.TryBurn(1, 0, 0, 1, Match3Action.BurnType.CROSS1, true).items?.Find(x => x.type == Match3Item.Type.CRAFT));
		m.GetCell(0, 1).EjectItem();
		m.GetCell(0, 2).EjectItem();
		// Two sort steps let the craft fall from row 0 to row 2, the bottom of this three-row
		// board.
		m.SortStep(() => Match3Item.Create(Match3Item.Type.SQUASH));
		m.SortStep(() => Match3Item.Create(Match3Item.Type.SQUASH));
		Assert.Equal(Match3Item.Type.CRAFT, m.GetCell(0, 2).GetItemType());
		Match3Result r = m.TicStep(Match3Item.Type.CRAFT);
		Assert.Equal(1, Count(r, Match3Item.Type.CRAFT));
	}

	[Fact]
	public void ScoreCountsEachBurnedTypeAgainstTheGoal() {
		TestWorld.Reset();
		// "aaa" in row 0 and "ccc" in row 1 give 3 SQUASH and 3 WATERMELON. With one PUMPKIN added
		// directly the total is 7.
		Match3Matrix m = Board("eaaab", "bcccd", "cdefa");
		Match3Score score = new Match3Score();
		score.Add(m.Burn());
		score.Add(Match3Item.Type.PUMPKIN);
		Assert.Equal(3, score.GetScore(Match3Item.Type.SQUASH));
		Assert.Equal(3, score.GetScore(Match3Item.Type.WATERMELON));
		Assert.Equal(1, score.GetScore(Match3Item.Type.PUMPKIN));
		Assert.Equal(7, score.GetTotalScore());
		Match3Score goal = new Match3Score(new Dictionary<Match3Item.Type, int> { { Match3Item.Type.FROG, 1 }, { Match3Item.Type.LEAF, 2 } });
		// The types come back in the dictionary's order, and a type not listed scores 0.
		Assert.Equal(new List<Match3Item.Type> { Match3Item.Type.FROG, Match3Item.Type.LEAF }, goal.GetItemsTypes());
		Assert.Equal(0, goal.GetScore(Match3Item.Type.SQUASH));
	}
}
