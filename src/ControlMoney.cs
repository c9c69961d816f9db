/*
 * Text control that shows one of the account's money amounts, picked by the type field. INGAME and
 * SPECIAL instances also register their object on Root.
 */
using UnityEngine;
using System;

public class ControlMoney : ControlText {

    public enum Type { INGAME, REAL, SPECIAL }

    public Type type;

    /// <summary>
    /// Called once from ControlText.Start, before the first redraw.
    /// </summary>
    protected override void init() {
        if (type == Type.INGAME)
            Root.controlIngame = gameObject;
        if (type == Type.SPECIAL)
            Root.controlSpecial = gameObject;
    }

    protected override string getStringValue() {
        Money money = ACCOUNT.GetMoney();
        if (money == null)
            return "---";
            switch (type) {
            case Type.REAL:      return money.ingame.ToString();
            case Type.SPECIAL:   return money.special.ToString();
            default:             return money.ingame.ToString();
        }
    }
}
