/*
 * Restores lives over time. While the stored life count is below the maximum, creation and each
 * frame measure time since a stored timestamp, grant one life per whole restore interval and save.
 * Static helpers attach one instance to the root object on first use and report elapsed or
 * remaining time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LifeManager : MonoBehaviour
{

    public static LifeManager manager = null;

	public static void Init(){
		if (null == manager) {
			manager = ObjBase.ROOT.AddComponent<LifeManager> ();
		}
	}

	public static TimeSpan GetLifeTimeSpan(){
		Init ();
		return manager.getLifeTimeSpan ();
	}
	public static double GetLifeSeconds(){
		Init ();
		return manager.getLifeSeconds ();
	}

	public static float GetTotalLifeSeconds () {
		DateTime spendTime = ACCOUNT.GetLifeSpendDate ();
		TimeSpan span = DateTime.UtcNow - spendTime;

		// Caps at float.MaxValue so the later float cast cannot overflow.
		double diffTime = (span.TotalSeconds < float.MaxValue) ? span.TotalSeconds : float.MaxValue;

		int curLife = ACCOUNT.GetLife ();
		int maxLife = BALLANCE.MAX_LIFE;
		int diffLife = maxLife - curLife;
		if (diffLife > 0) {
			// Example: two missing lives at 300 s each need 600 s; after 150 s elapsed, 450 s
			// remain.
			float maxTime = diffLife * BALLANCE.LIFE_RESTORE_TIME;
			float leftTimeSec = Mathf.Max (0, maxTime - (float)diffTime);
			return leftTimeSec;
		}
		return 0;
	}

	void Awake ()
	{
		// 経過時間による体力の経過
		if (ACCOUNT.GetLife () < BALLANCE.MAX_LIFE) {
			TickLife ();
		}
	}

	private void TickLife(){
		double seconds = getLifeSeconds ();
		// Flooring means under one interval grants nothing and leaves state untouched.
		int addLife = Mathf.FloorToInt ((float)seconds / BALLANCE.LIFE_RESTORE_TIME);
		if (addLife > 0) {
			ACCOUNT.AddLife (addLife);
			if (ACCOUNT.GetLife () < BALLANCE.MAX_LIFE) {
				// The leftover fraction counts toward the next life; with a 300 s wait, 650 s
				// elapsed grants 2 lives and keeps 50 s.
				ACCOUNT.SetSpendLifeTime (seconds - addLife * BALLANCE.LIFE_RESTORE_TIME);
			}
			ACCOUNT.Save ();
		}
	}

	public TimeSpan getLifeTimeSpan(){
		long ticks = ACCOUNT.GetLifeSpendTime();
		DateTime now = DateTime.UtcNow;
		// The stored value is read as a Windows file time in UTC.
		DateTime spendTime = DateTime.FromFileTimeUtc (ticks);
		TimeSpan diffTime = (now - spendTime);
		return diffTime;
	}

	public double getLifeSeconds () {
		if (ACCOUNT.GetLife () >= BALLANCE.MAX_LIFE) {
			return 0;
		}
		double seconds = getLifeTimeSpan ().TotalSeconds;
		// A timestamp in the future gives a negative span, which is clamped to zero.
		if (seconds > 0) {
			return seconds;
		}
		return 0;
	}
	// Update is called once per frame
	void Update ()
	{
		if (ACCOUNT.GetLife () < BALLANCE.MAX_LIFE) {
			TickLife ();
		}
	}
}
