using System;
using System.IO;

// The engine stand-in is global state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a fresh engine and a fresh save folder for each test.
/// </summary>
public static class TestWorld {
	public static string Reset() {
		UnityEngine.Host.Reset();
		Game.pauseCount = 0;	// the reset drops an open pause menu without closing it
		string dir = Path.Combine(Path.GetTempPath(), "garden-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		UnityEngine.Host.PersistentDataPath = dir;
		typeof(RecordLocalization).GetField("record", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null); // the text table is read from the save folder
		return dir;
	}

	/// <summary>
	/// The account as saved in the save folder.
	/// </summary>
	public static RecordAccount Saved() {
		return (RecordAccount)XMLStoreClass.Load(typeof(RecordAccount), "0-account.xml");
	}
}
