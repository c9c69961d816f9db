/*
 * Reports which of the three timed chests can be opened now, from unlock times stored in the
 * account. A chest counts as open once its remaining seconds reach zero.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class ChestManager : MonoBehaviour {

    public static List<RecordChest.Type> GetOpenChests() {
        List<RecordChest.Type> list = new List<RecordChest.Type>();
        if (GetChestSeconds(RecordChest.Type.COOPER) == 0)
            list.Add(RecordChest.Type.COOPER);
        if (GetChestSeconds(RecordChest.Type.SILVER) == 0)
            list.Add(RecordChest.Type.SILVER);
        if (GetChestSeconds(RecordChest.Type.GOLDEN) == 0)
            list.Add(RecordChest.Type.GOLDEN);
        // Gives null rather than an empty list when no chest is open, so callers must check for
        // null, as GetOpenChestsCount does.
        return list.Count > 0 ? list : null;
    }
    public static int GetOpenChestsCount() {
        var chests = GetOpenChests();
        if (chests == null)
            return 0;
        return chests.Count;
    }

    public static TimeSpan GetChestTimeSpan(RecordChest.Type type) {
        DateTime open_date = ACCOUNT.GetChestOpenTime(type);
        DateTime now_date = DateTime.UtcNow;
        // Stored unlock time minus now: positive while waiting, negative once passed. DateTime
        // subtraction ignores Kind, so stored times must be UTC to match UtcNow.
        TimeSpan span = open_date - now_date;
        return span;
    }
    public static double GetChestSeconds(RecordChest.Type type) {
        TimeSpan span = GetChestTimeSpan(type);
        double sec = span.TotalSeconds;
        // Negative spans clamp to 0, which is what GetOpenChests tests for.
        return sec > 0 ? sec : 0;
    }
}
