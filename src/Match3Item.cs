/*
 * Models one board piece: its type, the cell it sits in, and an optional scene object with an
 * ObjectMatch3Item component. Capability checks and the burn type are decided by the type. Virtual
 * hooks such as TicStep, OnBurn, OnNearBurn and the auto-step pair have default behaviour that the
 * subclasses chosen by Create can override. Drying, going back and activation are passed to the
 * ObjectMatch3Item when one is present and are skipped otherwise. Static helpers list weapon and
 * enemy types and reach icons and prototypes through ObjectMatch3Item.
 */
using UnityEngine;
using System.Collections.Generic;

public class Match3Item {

    /// <summary>
    /// Explicit values place the groups in separate numeric ranges (101 to 112, 1 to 8 plus 10, 201
    /// and 202, 50 to 53, and 255 for XXX), so each member has a distinct number for
    /// GetItemTypeInt.
    /// </summary>
    public enum Type
    {          
        NONE = 0,
        //Item
        SQUASH = 101,
        PUMPKIN,
        WATERMELON,
        STRAWBERRY,
        EGGPLANT,
        LEAF,
        STONE,
        DRY,
        CRAFT,
        LOCKED1,
        LOCKED2,
        LOCKED3,
        //Weapons
        KROSH = 1,
        EZHIK,
        NUSHA,
        BARASH,
        PIN,
        KAR,
        LOS,
        SOVA,
        BIBI = 10,
        //Enemies
        FROG = 201,
        CATERPILLAR,
        BOSS = 50,
        BOSS_FROG,
        BOSS_PLANT,
        BOSS_CAT,
        XXX = 255,
    }

    public Type type;
    public Match3Cell cell;
    public GameObject item;
    ObjectMatch3Item itemOM3;

    public virtual bool IsBurnable () {
        // STONE and the placeholder XXX cannot burn; every other type can.
        if (type == Type.STONE || type == Type.XXX)
            return false;
        return true;
    }

    public virtual bool IsCombinable () {
        // DRY is excluded from combining, in addition to STONE and XXX.
        if (type == Type.STONE || type == Type.DRY || type == Type.XXX)
            return false;
        return true;
    }

    public virtual bool IsTouchable () {
        if (type == Type.STONE || type == Type.XXX)
            return false;
        return true;
    }

    public virtual bool IsMovable () {
        // Only STONE is fixed; the placeholder XXX counts as movable.
        if (type == Type.STONE)
            return false;
        return true;
    }

    /// <summary>
    /// Per-tick hook, forwarded by the cell; base items produce no result.
    /// </summary>
    public virtual Match3Result TicStep () {
        return null;
    }

    public int GetItemTypeInt () {
        return (int)type;
    }

    public Match3Action.BurnType GetBurnType () {
        // Only the nine types listed have a burn pattern; every other type, items and enemies
        // included, maps to NONE.
        switch (type) {
        case Type.BARASH:
            return Match3Action.BurnType.LINE_FORWARD;
        case Type.PIN:
            return Match3Action.BurnType.LINE_TOTAL;
        case Type.LOS:
            return Match3Action.BurnType.LINE_FORWARD3;
        case Type.KAR:
            return Match3Action.BurnType.CROSS1;
        case Type.SOVA:
            return Match3Action.BurnType.LINE_T;
        case Type.BIBI:
            return Match3Action.BurnType.RANGE3;
        case Type.KROSH:
            return Match3Action.BurnType.CROSS3;
        case Type.NUSHA:
            return Match3Action.BurnType.LINE_TOTAL3;
        case Type.EZHIK:
            return Match3Action.BurnType.SAME;
        default:
            return Match3Action.BurnType.NONE;
        }
    }

    public static byte[,] GetBurnCombination (Match3Item.Type type) {
        return Match3Action.GetBornCombination (type);
    }

    ObjectMatch3Item GetItemOM3 () {
        // The component is looked up once and cached; assigning a different item object later
        // keeps the first component.
        if (itemOM3 == null && item != null) {
            itemOM3 = item.GetComponent<ObjectMatch3Item> ();
        }
        return itemOM3;
    }

    public GameObject GetDry () {
        if (GetItemOM3 () != null)
            return GetItemOM3 ().dry;
        return null;
    }

    /// <summary>
    /// Base items take no automatic step, and DoAutoStep returns null for them.
    /// </summary>
    public virtual bool HasAutoStep () {
        return false;
    }

    public virtual List<Match3Cell> DoAutoStep () {
        return null;
    }

    public void Dry () {
        if (item != null) {
            ObjectMatch3Item om3 = item.GetComponent<ObjectMatch3Item> ();
            if (om3 != null)
                om3.Dry ();
        }
    }

    public virtual Match3Result OnBurn () {
        // Burning ejects the item from its cell, so the result lists it and cell becomes null; an
        // unlinked, fixed or unburnable item yields null.
        if (cell != null && IsMovable () && IsBurnable ()) {
            Match3Result res = new Match3Result ();
            res.AddItem (cell.EjectItem ());
            return res;
        }
        return null;
    }

    public virtual Match3Result OnNearBurn () {
        return null;
    }

    public void GoBack () {
        if (item != null) {
            ObjectMatch3Item om3 = item.GetComponent<ObjectMatch3Item> ();
            if (om3 != null)
                om3.GoBack ();
        }
    }

    public void Activate (int di, int dj, List<Match3Item> items, bool extra) {
        if (item != null) {
            ObjectMatch3Item om3 = item.GetComponent<ObjectMatch3Item> ();
            if (om3 != null) {
                // Mathf.Sign returns 1 for zero, hence the explicit zero check: (-3, 0) becomes
                // (-1, 0).
                float sdi = di != 0 ? Mathf.Sign (di) : 0;
                float sdj = dj != 0 ? Mathf.Sign (dj) : 0;
                Vector2 v = new Vector2 (sdi, sdj);
                om3.Activate (v, items, extra);
            }
        }
    }

    public static List<Match3Item.Type> GetWeaponTypes () {
        List<Match3Item.Type> types = new List<Match3Item.Type> ();
        types.Add (Type.BARASH);
        types.Add (Type.BIBI);
        types.Add (Type.EZHIK);
        types.Add (Type.KAR);
        types.Add (Type.KROSH);
        types.Add (Type.LOS);
        types.Add (Type.NUSHA);
        types.Add (Type.PIN);
        types.Add (Type.SOVA);
        return types;
    }

    public static List<Match3Item.Type> GetEnemyTypes () {
        List<Match3Item.Type> types = new List<Match3Item.Type> ();
        types.Add (Type.FROG);
        types.Add (Type.CATERPILLAR);
        return types;
    }

    public static List<Match3Item.Type> GetWeaponTypes (bool golden) {
        // The three golden types; the non-golden list is the full weapon list minus these, which
        // leaves six types.
        List<Match3Item.Type> gtypes = new List<Match3Item.Type> () { Type.KROSH, Type.NUSHA, Match3Item.Type.EZHIK };
        if (golden)
            return gtypes;
        List<Match3Item.Type> types = GetWeaponTypes ();
        foreach (Match3Item.Type type in gtypes) {
            types.Remove (type);
        }
        return types;
    }

    public static GameObject GetSkinIcon (Match3Item.Type type) {
        return ObjectMatch3Item.GetItemIcon (type);
    }

    public static GameObject GetSkinProto (Match3Item.Type type) {
        return ObjectMatch3Item.GetItemProto (type);
    }

    /// <summary>
    /// Picks the subclass by type: the three LOCKED types share one class, the four BOSS types
    /// share another, and types not listed get the base class; the scene object is optional.
    /// </summary>
    public static Match3Item Create (Match3Item.Type type, GameObject item = null) {
        switch (type) {
        case Type.FROG:
            return new Match3Item_Frog () { type = type, item = item };
        case Type.CATERPILLAR:
            return new Match3Item_Caterpillar () { type = type, item = item };
        case Type.DRY:
            return new Match3Item_Dry () { type = type, item = item };
        case Type.LOCKED1:
            return new Match3Item_Locked () { type = type, item = item };
        case Type.LOCKED2:
            return new Match3Item_Locked () { type = type, item = item };
        case Type.LOCKED3:
            return new Match3Item_Locked () { type = type, item = item };
        case Type.CRAFT:
            return new Match3Item_Craft () { type = type, item = item };
        case Type.BOSS:
            return new Match3Item_Boss () { type = type, item = item };
        case Type.BOSS_FROG:
            return new Match3Item_Boss () { type = type, item = item };
        case Type.BOSS_PLANT:
            return new Match3Item_Boss () { type = type, item = item };
        case Type.BOSS_CAT:
            return new Match3Item_Boss () { type = type, item = item };
        default:
            return new Match3Item () { type = type, item = item };
        }
    }
}
