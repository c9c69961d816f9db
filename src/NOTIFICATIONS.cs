/*
 * Rebuilds pending local notifications from game state. UpdateAll cancels all of them, then
 * schedules one for lives, one for the soonest of three chests and one for each of three further
 * chest types, under fixed ids 1 to 5. Every schedule goes through Set, which creates the Android
 * sender component on ObjBase.ROOT on first use.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class Notifications : MonoBehaviour {

	private static Notifications_Android instance;

	private static bool ready = false;
	public static void Init() {
		// Only sets the flag; UpdateAll calls this itself when needed.
		ready = true;
	}
	public static void UpdateAll() {
		if(!ready) {
			Init();
		}
		// Everything is cancelled first, so each run leaves only what is scheduled below.
		NotificationManager.CancelAll();
		SetLife();
		SetFastestChest();
		SetPerson(RecordChest.Type.EZHIK);
		SetPerson(RecordChest.Type.NUSHA);
		SetPerson(RecordChest.Type.KROSH);
	}
	public static void SetLife() {
		int seconds = Mathf.RoundToInt(LifeManager.GetTotalLifeSeconds());
		SetLife(seconds);
	}
	public static void SetLife(int seconds) {
		Set (1, seconds, "notify-life", Color.red, NotificationIcon.Heart);
	}
	public static void SetFastestChest() {
		float cooper = (float)ChestManager.GetChestSeconds(RecordChest.Type.COOPER);
		float silver = (float)ChestManager.GetChestSeconds(RecordChest.Type.SILVER);
		float golden = (float)ChestManager.GetChestSeconds(RecordChest.Type.GOLDEN);
		// If any of the three values is zero or less, the minimum is too, and no chest
		// notification is set even while another chest has time left.
		double time = Mathf.Min(new float[]{cooper, golden, silver});
		if(time > 0) {
			SetChest((int)time);
		}
	}
	public static void SetChest(int seconds) {
		Set(2, seconds, "notify-chest", Color.yellow, NotificationIcon.Star);
	}
	public static void SetPerson(RecordChest.Type type) {
		System.DateTime openTime = ACCOUNT.GetChestOpenTime(type);
		// DateTime.MaxValue marks a type with no open time. The remaining time is taken against
		// UtcNow.
		if(openTime != System.DateTime.MaxValue) {
			System.TimeSpan timeLeft = openTime - System.DateTime.UtcNow;
			// This rounds down to a multiple of ten seconds: 47.9 seconds left gives 40, and
			// anything under 10 gives 0, which is skipped.
			int seconds = Mathf.FloorToInt((float)timeLeft.TotalSeconds / 10) * 10;
			if(seconds > 0) {
				SetPerson(seconds, type);
			}
		}
	}
	public static void SetPerson(int seconds, RecordChest.Type person) {
		// GET NOTIF DATA
		string key = null;
		int id = 0;
		// Any other type leaves key null, and nothing is scheduled.
		switch(person) {
		case RecordChest.Type.EZHIK: {
			key = "notify-ezhik";
			id = 3;
			break;
		}
		case RecordChest.Type.NUSHA: {
			key = "notify-nusha";
			id = 4;
			break;
		}
		case RecordChest.Type.KROSH: {
			key = "notify-krosh";
			id = 5;
			break;
		}
		}
		if(key != null) {
			Set (id, seconds, key, Color.white, NotificationIcon.Event);
		}
	}

	public static void Set(int id, int seconds, string key, Color color, NotificationIcon icon) {
		// The sender is added once, and later calls reuse it.
		if(instance == null) {
			instance = ObjBase.ROOT.AddComponent<Notifications_Android>();
		}
		instance.Send(id, seconds, key, color, icon);
	}
}
