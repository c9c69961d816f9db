using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved state, written by ACCOUNT.Save.
/// </summary>
[Serializable]
public class RecordAccount {

	public enum Version {
		FREE,
		FULL
	}

	public Version		version = Version.FREE;
	public Money		money = new Money();
	public int			score;
	// results per level: ids, best stars and fails in a row at the same index
	public List<string>	levels = new List<string>();
	public List<int>	stars = new List<int>();
	public List<int>	fails = new List<int>();
	public List<RecordWeapon> weapons = new List<RecordWeapon>();
	public int			life = BALLANCE.MAX_LIFE;
	public long			lifeSpendTime;	// file time (UTC)
	// next open time per RecordChest.Type, DateTime ticks (UTC): chests open, homes not bought
	public long[]		chestTimes = { 0, 0, 0, 0, DateTime.MaxValue.Ticks, DateTime.MaxValue.Ticks, DateTime.MaxValue.Ticks };
	public RecordData	data;			// the last balance the server sent
	public Language		language = Language.Russian;
	public bool			music = true;
	public bool			sound = true;
}
