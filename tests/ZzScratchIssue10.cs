public class ZzScratchIssue10 {
	[Xunit.Fact]
	public void Many() {
		for (int i = 0; i < 60; i++) {
			UnityEngine.Random.InitState(i);
			try { new ServicesTests().RewardedVideoGivesAChestShownAndAddedOnTap(); }
			catch (System.Exception e) { throw new System.Exception("seed " + i, e); }
		}
	}
}
