/*
 * Text control showing the account's star total; tapping it does nothing.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ControlStars : ControlText {

    protected override string getStringValue() {
        return ACCOUNT.GetStars().ToString();
    }

    protected override void onTapAction() {
    }
}
