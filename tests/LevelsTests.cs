/*
 * Checks the static level table, the weighted random pick and Match3Result merging, apart from any
 * scene. CutLevels changes shared static state, so the test restores it in finally to give later
 * tests the full table.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The level table's order and lookups, the balance's weighted pick and the merging of board results.
/// </summary>
public class LevelsTests {
	[Fact]
	public void LevelsKeepPlayOrderAndCutRestores() {
		TestWorld.Reset();
		Assert.Equal("scene-0-2", LEVELS.GetNextLevel("scene-0-1").id);
		Assert.Equal("scene-0-1", LEVELS.GetPreviousLevel("scene-0-2").id);
		// Index 10 for scene-1-1 puts ten levels before it, scene-0-1 to scene-0-10.
		Assert.Equal(10, LEVELS.GetLevelIndex("scene-1-1"));
		try {
			// After the cut, index 10 is null, scene-1-1 has index -1 and scene-0-10 has no next
			// level.
			LEVELS.CutLevels(10);
			Assert.Equal(50, LEVELS.GetLevelsCount());
			Assert.Null(LEVELS.GetLevel(10));
			Assert.Equal(-1, LEVELS.GetLevelIndex("scene-1-1"));
			Assert.Null(LEVELS.GetNextLevel("scene-0-10"));
			for (int i = 0; i < 10; i++)
				ACCOUNT.AddResults(LEVELS.GetLevel(i).id, 1);
			Assert.Equal(9, LEVELS.GetLastLevelIndex());	// stars on every stage left
		} finally {
			LEVELS.RestoreLevels();
		}
		// After RestoreLevels, scene-0-10 again leads on to scene-1-1.
		Assert.Equal("scene-1-1", LEVELS.GetNextLevel("scene-0-10").id);
	}

	[Fact]
	public void WeightedPickFollowsTheWeights() {
		TestWorld.Reset();
		// A fixed seed keeps the 1000 draws repeatable; each range sits around the expected 700,
		// 200 and 100.
		Random.InitState(1);
		int[] counts = new int[3];
		for (int n = 0; n < 1000; n++) {
			counts[BALLANCE.GetRandomIndex(new int[] { 70, 20, 10 })]++;
		}
		Assert.InRange(counts[0], 640, 760);
		Assert.InRange(counts[1], 150, 250);
		Assert.InRange(counts[2], 60, 140);
		// Zero weights are never picked, and a single weight gives index 0.
		Assert.Equal(2, BALLANCE.GetRandomIndex(new int[] { 0, 0, 5 }));
		Assert.Equal(0, BALLANCE.GetRandomIndex(new int[] { 5 }));
	}

	[Fact]
	public void ResultsMergeItemsAndPersons() {
		Match3Result a = new Match3Result();
		a.AddItem(Match3Item.Create(Match3Item.Type.PUMPKIN));
		Match3Result b = new Match3Result();
		b.AddItem(Match3Item.Create(Match3Item.Type.SQUASH));
		b.AddPerson(Match3Item.Create(Match3Item.Type.BARASH), new Match3Cell[0]);
		// Merging adds b's item and person to a; the null argument is ignored, leaving 2 items and
		// 1 person.
		a.Add(b);
		a.Add(null);
		Assert.Equal(2, a.GetItemsCount());
		Assert.Equal(1, a.GetPersonsCount());
		Assert.Single(a.person_cells);
	}
}
