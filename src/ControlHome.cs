/*
 * Home button that counts homes which are either bought and past their open time, or not yet
 * bought and affordable with special money. It shows that count and animates while it is above
 * zero. Once a second, Update_This refreshes the count and compares the set of affordable homes
 * with the previous check. A change to a non-empty set asks the game for the home-ready menu. A
 * tap closes the current game and opens the homes scene when closing completes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ControlHome : TouchObject {

    int openHomesCount = -1;
    ObjectText txt;
    Animation anime;

    /// <summary>
    /// Static, so the last seen set outlives this button; a new button instance will not request
    /// the menu again for an unchanged set.
    /// </summary>
    static List<RecordChest.Type> lastAvailableHomes = null;

    void printList(string prefix, List<RecordChest.Type> list) {
        if (list == null)
            Debug.Log("NULL");
        string m = prefix;
        for (int i=0; i<list.Count;i++)
            m+= list[i].ToString() + " ";
    }
    void Awake() {
        txt = findWithNameDeep("txt").GetComponent<ObjectText>();
        GameObject obj = findWithNameDeep("home");
        anime = obj.GetComponent<Animation>();
        Root.controlHome = gameObject;
    }

    void Redraw() {
        if (openHomesCount>0) {
            txt.setTextAll(openHomesCount.ToString());
            anime.Play();
        } else {
            txt.setTextAll(" ");
            anime.Stop();
            AnimationState state = anime[anime.clip.name];
            state.time = 0;
        }
        txt.redraw();  
    }

    private Money GetReqMoney(RecordChest.Type type) {
        // An open time of DateTime.MaxValue marks a home not yet bought; any other value means it
        // was bought and needs no payment.
        if (ACCOUNT.GetChestOpenTime(type) != DateTime.MaxValue)
            return null;
        return BALLANCE.GetHomeCost(type);
    }
    private bool IsAvailableHome(RecordChest.Type type) {
        Money money_req = GetReqMoney(type);
        if (money_req == null)
            return false;
        // Only special money is compared, since home costs hold special money alone.
        if (ACCOUNT.GetMoney().special >= money_req.special)
            return true;
        return false;
    }
    private List<RecordChest.Type> GetAvailableHomes() {
        List<RecordChest.Type> list = new List<RecordChest.Type>();
        if (IsAvailableHome(RecordChest.Type.KROSH))
            list.Add(RecordChest.Type.KROSH);
        if (IsAvailableHome(RecordChest.Type.NUSHA))
            list.Add(RecordChest.Type.NUSHA);
        if (IsAvailableHome(RecordChest.Type.EZHIK))
            list.Add(RecordChest.Type.EZHIK);
        return list;
    }

    /// <summary>
    /// Order-insensitive comparison: equal lengths plus every entry of list1 found in list2, so
    /// [KROSH, NUSHA] matches [NUSHA, KROSH]. A null previous list against a new list counts as
    /// different, which triggers the first menu request.
    /// </summary>
    private bool IsSame(List<RecordChest.Type> list1, List<RecordChest.Type> list2) {
        if (list1 == null && list2 != null) return false;
        if (list1 != null && list2 == null) return false;
        if (list1.Count != list2.Count) return false;
        int count = 0;
        foreach (RecordChest.Type t in list1)
            if (list2.Contains(t))
                count++;
        if (count != list1.Count)
            return false;
        return true;
    }


    private bool IsReadyHome(RecordChest.Type type) {
        DateTime open_date = ACCOUNT.GetChestOpenTime(type);
        if (open_date != DateTime.MaxValue) {
            // Now minus open time, so the home is ready as soon as its open time has passed.
            TimeSpan span = DateTime.UtcNow - open_date;
            if (span.TotalSeconds >= 0)
                return true;
        } else {
            // GetHomeCost is non-null here because only the three home types are passed in.
            Money money_req = BALLANCE.GetHomeCost(type);
            if (ACCOUNT.GetMoney().special >= money_req.special)
                return true;
        }
        return false;
    }
    private int getHomesCount() {
        int count = 0;
        if (IsReadyHome(RecordChest.Type.KROSH))
            count++;
        if (IsReadyHome(RecordChest.Type.NUSHA))
            count++;
        if (IsReadyHome(RecordChest.Type.EZHIK))
            count++;
        return count;
    }

    protected override void onTapAction() {
        // Disabling the collider blocks a second tap while the game is closing.
        GetComponent<Collider>().enabled = false;
        Game.GetCurrGame().Close(OpenHomes);
    }
    void OpenHomes() {
        Root.OpenScene("homes");
    }

    private float lastCheckTime = -1;
    protected override void Update_This() {
        float time = Time.time;
        // Checks run at most once a second; lastCheckTime starts at -1 so the first frame checks
        // at once.
        if (time - lastCheckTime > 1f) {
            lastCheckTime = time;
            int count = getHomesCount();
            if (count != openHomesCount) {
                openHomesCount = count;
                Redraw();
            }
            List<RecordChest.Type> list = GetAvailableHomes();
            if (!IsSame(lastAvailableHomes, list)) {
                lastAvailableHomes = list;
                // The menu is requested only when at least one home has become affordable, not
                // when the set empties.
                if (list != null && list.Count > 0) {
                    Game.RequestMenu("MENU-HOME-READY", Vector3.forward * 20);
                }
            }
        }
    }
}
