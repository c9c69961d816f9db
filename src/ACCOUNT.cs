using UnityEngine;
using System;

/// <summary>
/// The player's account: one RecordAccount loaded once (again when the save folder changes) and
/// written by Save().
/// </summary>
public class ACCOUNT {

	const string fileName = "0-account.xml";
	const string storeURL = "market://details?id=mobi.fenvanex.ogorod";
	public static int[] FREE_LEVELS_COUNTS = { 10 };

	static RecordAccount record = null;
	static string loadedFrom = null;

	static RecordAccount Get() {
		if (record == null || loadedFrom != Application.persistentDataPath) {
			loadedFrom = Application.persistentDataPath;
			record = (RecordAccount)XMLStoreClass.Load(typeof(RecordAccount), fileName);
			if (record == null)
				record = new RecordAccount();
		}
		return record;
	}

	public static void Save() {
		XMLStoreClass.Save(Get(), fileName);
	}

	// version: FULL only when the store said it was bought (IAB)
	public static RecordAccount.Version GetVersion() { return Get().version; }
	public static void SetVersion(RecordAccount.Version version) { Get().version = version; }
	public static bool IsFull() { return Get().version == RecordAccount.Version.FULL; }
	public static int GetLevelsUnlocked() { return FREE_LEVELS_COUNTS[0]; }
	public static string GetStoreURL() { return storeURL; }

	// money and awards
	public static Money GetMoney() { return Get().money; }
	public static void DecMoney(Money money) { Get().money = Get().money.Dec(money); }
	public static int GetScore() { return Get().score; }

	public static void AddAward(RecordAward award) {
		if (award == null)
			return;
		Get().money = Get().money.Add(award.money);
		Get().score += award.score;
		if (award.person != Match3Item.Type.NONE)
			AddWeapon(award.person, 1);
	}

	/// <summary>
	/// A taken chest opens again after its type's time.
	/// </summary>
	public static void AddChest(RecordChest chest) {
		Get().chestTimes[(int)chest.type] = DateTime.UtcNow.AddSeconds(BALLANCE.GetChestOpenTimeMax(chest.type)).Ticks;
		Get().money = Get().money.Add(chest.money);
		if (chest.personType != Match3Item.Type.NONE)
			AddWeapon(chest.personType, 1);
	}

	// results: best stars kept, fails counted in a row (a result with stars ends the row)
	public static void AddResults(string level_id, int stars) {
		RecordAccount r = Get();
		int i = r.levels.IndexOf(level_id);
		if (i < 0) {
			r.levels.Add(level_id); r.stars.Add(0); r.fails.Add(0);
			i = r.levels.Count - 1;
		}
		r.stars[i] = Mathf.Max(r.stars[i], stars);
		r.fails[i] = stars > 0 ? 0 : r.fails[i] + 1;
	}

	public static int GetStars(string level_id) {
		int i = Get().levels.IndexOf(level_id);
		return i < 0 ? 0 : Get().stars[i];
	}

	public static int GetStars() {
		int sum = 0;
		foreach (int s in Get().stars)
			sum += s;
		return sum;
	}

	public static int GetFailsInRow(string level_id) {
		int i = Get().levels.IndexOf(level_id);
		return i < 0 ? 0 : Get().fails[i];
	}

	// heroes: -1 until the type was first earned
	public static int GetWeapon(Match3Item.Type type) {
		foreach (RecordWeapon w in Get().weapons)
			if (w.type == type)
				return w.count;
		return -1;
	}

	public static void AddWeapon(Match3Item.Type type, int count) {
		foreach (RecordWeapon w in Get().weapons)
			if (w.type == type) {
				w.count = Mathf.Max(0, w.count + count);
				return;
			}
		Get().weapons.Add(new RecordWeapon() { id = type.ToString(), type = type, count = Mathf.Max(0, count) });
	}

	// lives
	public static int GetLife() { return Get().life; }
	public static void AddLife() { AddLife(1); }
	public static void AddLife(int count) { Get().life = Mathf.Min(BALLANCE.MAX_LIFE, Get().life + count); }

	/// <summary>
	/// The restore time starts when the first life of a full set is spent.
	/// </summary>
	public static void SpendLife() {
		if (Get().life >= BALLANCE.MAX_LIFE)
			SetSpendLifeTime();
		Get().life = Mathf.Max(0, Get().life - 1);
		Save();
	}

	public static void SetSpendLifeTime(double secondsAgo = 0) { Get().lifeSpendTime = DateTime.UtcNow.AddSeconds(-secondsAgo).ToFileTimeUtc(); }
	public static long GetLifeSpendTime() { return Get().lifeSpendTime; }
	public static DateTime GetLifeSpendDate() { return DateTime.FromFileTimeUtc(Get().lifeSpendTime); }

	// chests and homes
	public static DateTime GetChestOpenTime(RecordChest.Type type) {
		return new DateTime(Get().chestTimes[(int)type], DateTimeKind.Utc);
	}

	// the balance copy
	public static RecordData GetData() { return Get().data; }
	public static void SetData(RecordData data) { Get().data = data; }

	// settings
	public static void SetLanguage(Language language) { Get().language = language; }
	public static bool GetMusicState() { return Get().music; }
	public static void SetMusicState(bool state) { Get().music = state; }
	public static bool GetSoundState() { return Get().sound; }
	public static void SetSoundState(bool state) { Get().sound = state; }
}
