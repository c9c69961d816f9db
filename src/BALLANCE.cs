/*
 * Holds the game's tunable balance values: costs, timers, reward amounts and weighted random
 * tables. Static properties read them and fall back to built-in defaults until a downloaded record
 * replaces them. Load starts a download of an encrypted record together with a five-second
 * timeout, and whichever ends first settles the data in onLoadComplete and then calls the caller's
 * callback. Parsed data is also saved to the account, and a parse failure falls back first to the
 * account's saved copy, then to the defaults. Static helpers turn the current record into chest
 * contents, chest and home costs, level awards and random picks.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
public class BALLANCE : XMLStoreClass {

    const string fileNameUrl = "fenvanex-ogorod-android.data";
    /// <summary>
    /// Default ad network weights, shared by reference with baseBallance; 50, 50, 0 gives the first
    /// two networks even chances and the third none.
    /// </summary>
    static int[] adncs = {50, 50, 0};
    static string urlPrefix = "http://www.garden-data.example/data-apps/";
    /// <summary>
    /// Stays null until a load finishes, and GetBallance returns baseBallance meanwhile.
    /// </summary>
    static RecordData recordBallance = null;
    /// <summary>
    /// These properties read the record on every access, so they pick up a record that is loaded
    /// later.
    /// </summary>
    public static float REWARDED_VIDEO_DELAY { get { return GetBallance().rv_delay; } }
    public static float REWARDED_VIDEO_RATE_MIN { get { return GetBallance().rv_cmin; } }
    public static float REWARDED_VIDEO_RATE_MAX { get { return GetBallance().rv_cmax; } }
    public const int MAX_LIFE = 5;
    public static int LIFE_RESTORE_TIME{ get { return GetBallance().lrt; } }
    public static int LIFE_COST { get { return GetBallance().lrc; } }
    public static int CHEST_COOPER_TIME { get { return GetBallance().ctc; } }
    public static int CHEST_SILVER_TIME { get { return GetBallance().cts; } }
    public static int CHEST_GOLDEN_TIME { get { return GetBallance().ctg; } }
    public static int HOME_EZHIK_TIME { get { return GetBallance().ht1; } }
    public static int HOME_NUSHA_TIME { get { return GetBallance().ht2; } }
    public static int HOME_KROSH_TIME { get { return GetBallance().ht3; } }
    public static int EXTRA_STEPS_COST { get { return GetBallance().scst; } }
    public static int EXTRA_STEPS_COUNT { get { return GetBallance().scnt; } }

    public static RecordData GetBallance() {
        if (recordBallance != null)
            return recordBallance;
        return baseBallance;
    }

    /// <summary>
    /// Maximum open times in seconds; with the defaults COOPER gives 6*60*60 = 21600. TINY and
    /// GOLDEN both fall to the default branch and get the golden time.
    /// </summary>
    public static int GetChestOpenTimeMax(RecordChest.Type type) {
        switch (type) {
            case RecordChest.Type.COOPER: return CHEST_COOPER_TIME;
            case RecordChest.Type.SILVER: return CHEST_SILVER_TIME;
            case RecordChest.Type.NUSHA: return HOME_NUSHA_TIME;
            case RecordChest.Type.EZHIK: return HOME_EZHIK_TIME;
            case RecordChest.Type.KROSH: return HOME_KROSH_TIME;
            default: return CHEST_GOLDEN_TIME;
        } 
    }

    /// <summary>
    /// Homes cost special money only; other types return null, which ControlHome treats as nothing
    /// to buy.
    /// </summary>
    public static Money GetHomeCost(RecordChest.Type type) {
        switch (type) {
            case RecordChest.Type.EZHIK: return new Money(){special = GetBallance().hb1};
            case RecordChest.Type.NUSHA: return new Money(){special = GetBallance().hb2};
            case RecordChest.Type.KROSH: return new Money(){special = GetBallance().hb3};
            default: return null;
        } 
    }

    public static Money GetChestCost(RecordChest.Type type) {
        switch (type) {
            case RecordChest.Type.COOPER: return new Money(){ingame = GetBallance().cc1};
            case RecordChest.Type.SILVER: return new Money(){ingame = GetBallance().cc2};
            case RecordChest.Type.GOLDEN: return new Money(){ingame = GetBallance().cc3};
            case RecordChest.Type.EZHIK: return new Money(){special = GetBallance().ho1};
            case RecordChest.Type.NUSHA: return new Money(){special = GetBallance().ho2};
            case RecordChest.Type.KROSH: return new Money(){special = GetBallance().ho3};
            default: return null;
        }        
    }
    /// <summary>
    /// Builds a chest's contents; the integer Random.Range used here excludes its upper bound.
    /// </summary>
    public static RecordChest GetRandomChest(RecordChest.Type type) {
        switch (type) {
            case RecordChest.Type.TINY: {
                int max = GetBallance().cc.ingame;
                // With the default cc.ingame of 20 this is Range(1, 10), so 1 to 9 coins.
                int money = UnityEngine.Random.Range(1, max/2);
                return new RecordChest() {type = type, money = new Money() {ingame = money}};
            }
            case RecordChest.Type.COOPER: {
                int max = GetBallance().cc.ingame;
                // With the default of 20 this is Range(4, 20), so 4 to 19 coins.
                int money = UnityEngine.Random.Range(max/5, max);
                return new RecordChest() {type = type, money = new Money() {ingame = money}};
            }
            case RecordChest.Type.SILVER: {
                int max_ingame = GetBallance().cs.ingame;
                int max_special = GetBallance().cs.special;
                // With the default 50 the draw is -50..49, clamped to 0, so 49 times in 100 the
                // chest holds 1 to 49 coins; otherwise it holds 1 to 9 special with the default
                // 10.
                int money_ingame = Mathf.Max(0, UnityEngine.Random.Range(-max_ingame, max_ingame));
                int money_special = money_ingame > 0 ? 0 : UnityEngine.Random.Range(1, max_special);
                return new RecordChest() {type = type, money = new Money() {
                        ingame = money_ingame,
                        special = money_special
                    }
                };
            }
            case RecordChest.Type.GOLDEN: {
                List<Match3Item.Type> weapons = Match3Item.GetWeaponTypes();
                int rnd_index = UnityEngine.Random.Range(0, weapons.Count);
                // Golden chests hold one weapon type, each equally likely.
                return new RecordChest() {type = type, personType = weapons[rnd_index]};
            }
            case RecordChest.Type.EZHIK: return new RecordChest() {type = type, personType = Match3Item.Type.EZHIK};
            case RecordChest.Type.NUSHA: return new RecordChest() {type = type, personType = Match3Item.Type.NUSHA};
            case RecordChest.Type.KROSH: return new RecordChest() {type = type, personType = Match3Item.Type.KROSH};
        }
        // Any type not listed above yields null.
        return null;
    }

    /// <summary>
    /// Rewards only the stars gained over the saved best; stars below 1 or an unknown level give
    /// null. For example, level index 4 with old 1 and new 3 stars gives k = 2/3, score floor(2.67)
    /// = 2 and 2 coins. Special money and the level's person come only on the first completion (old
    /// stars 0).
    /// </summary>
    public static RecordAward GetAward(string level_id, int stars) {
        if (stars < 1)
            return null;
        int level_index = LEVELS.GetLevelIndex(level_id);
        if (level_index < 0)
            return null;
        int old_stars = ACCOUNT.GetStars(level_id);
        int ingame = GetBallance().la.ingame;
        float k = Mathf.Max(0, (stars - old_stars) / 3f);
        int ingame_new = stars > old_stars ? stars - old_stars : 0;
        int score = Mathf.FloorToInt(k * level_index);
        int special = old_stars == 0 ? GetBallance().la.special : 0;
        Match3Item.Type person = old_stars == 0 ? LEVELS.GetLevelPersonAward(level_id) : Match3Item.Type.NONE;
        Money money = new Money {ingame = ingame_new, special = special};
        return new RecordAward{money = money, person = person, score = score};
    }

    /// <summary>
    /// With the default weights 70, 20, 10 this returns COOPER 70%, SILVER 20% and GOLDEN 10% of
    /// the time.
    /// </summary>
    public static RecordChest.Type GetRandomChest() {
        int index = GetRandomIndex(GetBallance().rv_chs);
        switch (index) {
            case 2: return RecordChest.Type.GOLDEN;
            case 1: return RecordChest.Type.SILVER;
            default: return RecordChest.Type.COOPER;
        }
    }

    public static int GetRandomAdNetIndex() {
        return GetRandomIndex(GetBallance().adncs);
    }

    /// <summary>
    /// Weighted pick by cumulative sums. For {70, 20, 10} the sum is 100 and rnd is 0..99; rnd 75
    /// fails below 70, passes below 90 and returns 1. A null array or one with fewer than two
    /// entries gives 0. When no weight is positive the loop matches nothing and data.Length comes
    /// back.
    /// </summary>
    public static int GetRandomIndex(int[] data) {
        if (data == null || data.Length < 2)
            return 0;
        int sum = 0;
        foreach (int n in data)
            sum += n;
        int rnd = UnityEngine.Random.Range(0, sum);
        sum = 0;
        for (int i = 0; i < data.Length; i++) {
            sum += data[i];
            if (rnd < sum)
                return i;
        }
        return data.Length;
    }



    /// <summary>
    /// Built-in defaults, with times in seconds: rewarded video delay 180, life restore 1800,
    /// chests 6/12/24 hours and homes 8/10/12 hours.
    /// </summary>
    static RecordData baseBallance = new RecordData() {
        la = new Money() {ingame = 3, special = 1},
        cc = new Money() {ingame = 20},
        cs = new Money() {ingame = 50, special = 10},
        rv_delay = 3 * 60,
        rv_cmin = 0.2f, rv_cmax = 1.0f,
        rv_chs = new int[] {70, 20, 10},
        adncs = adncs,
        lrc = 100, lrt = 30 * 60,
        ctc = 6 * 60 * 60,   // 6 часов
        cts = 12 * 60 * 60,  // 12 часов
        ctg = 24 * 60 * 60,  // 24 часов
        cc1 = 15, cc2 = 30, cc3 = 100,
        ht1 = 8 * 60 * 60, ht2 = 10 * 60 * 60, ht3 = 12 * 60 * 60,
        hb1 = 10, hb2 = 15, hb3 = 25,
        ho1 = 15, ho2 = 20, ho3 = 25,
        scnt = 5, scst = 25
    };



    /// <summary>
    /// Handle of the pending timeout; the timeout sets it to null when it fires, which tells doLoad
    /// the load is already settled.
    /// </summary>
    private static UnityEngine.Coroutine waitLoadCoroutine = null;
    public static void Load(Action onComplete) {
        // Coroutines need a MonoBehaviour, so both coroutines run on the root's Root component.
        ObjBase.ROOT.GetComponent<Root>().StartCoroutine(doLoad(onComplete));
    }
    private static IEnumerator doLoad(Action onComplete) {
        // The timeout starts before the request, so a slow server still ends the load with
        // defaults after 5 seconds.
        waitLoadCoroutine = ObjBase.ROOT.GetComponent<Root>().StartCoroutine(waitLoad(5, onComplete));
        WWW www = new WWW(urlPrefix + fileNameUrl);
        yield return www;
        // The timeout has already ended the load with the defaults.
        if (waitLoadCoroutine == null)
            yield break;
        if (www.error == null) {
            Debug.Log("DATA load complete");
            var buff = www.bytes;
            // The raw bytes are decoded as ASCII text before the encrypted deserializer parses
            // them.
            var res = System.Text.Encoding.ASCII.GetString(buff);
            onLoadComplete(res, onComplete);
        }
        else {
            // сервис недоступен
            Debug.Log("DATA Load error: " + www.error);
            onLoadComplete(null, onComplete);
            yield break;
        }
    }

    // здесь делаем второй вариант - таймер, который завершает корутину и ничего не возвращает
    private static IEnumerator waitLoad(float delay, Action onComplete) {
        yield return new WaitForSeconds(delay);
        // сервис недоступен
        waitLoadCoroutine = null;
        // Reached only when the download has not finished in time; the later download result is
        // then discarded by doLoad.
        onLoadComplete(null, onComplete);
    }
    private static void onLoadComplete(string str_data, Action onComplete) {
        // выравниваем несимметрию в таймере
        if (waitLoadCoroutine != null)
            ObjBase.ROOT.GetComponent<Root>().StopCoroutine(waitLoadCoroutine);
        if (str_data != null) {
            // A null result from the encrypted deserializer counts as a parse failure.
            recordBallance = (RecordData)FromStringEncrypted(typeof(RecordData), str_data);
            if (recordBallance == null) {
                // Falls back to the last copy that parsed and was saved to the account, and to the
                // defaults only if there is none.
                RecordData record = ACCOUNT.GetData();
                if (record != null)
                    recordBallance = record;
                else
                    recordBallance = baseBallance;
                Debug.Log("DATA load: serialize error, USE DEFAULT DATA");
            }
            else {
                ACCOUNT.SetData(recordBallance);
                ACCOUNT.Save();
                Debug.Log("DATA load succeeded");
            }
        }
        else
            recordBallance = baseBallance;
        if (onComplete != null)
            onComplete();
    }
}
