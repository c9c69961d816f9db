/*
 * Base for text displays. Start calls init and then draws, and each frame Update_This polls
 * getStringValue and redraws only when the string changes. Subclasses override init and
 * getStringValue.
 */
using UnityEngine;
public class ControlText : TouchObject {

    string stringValue;

    void Start() {
        init();
        Redraw();
    }

    protected virtual void init() {}

    protected override void Update_This() {
        string newValue = getStringValue();
        if (stringValue != newValue) {
            stringValue = newValue;
            Redraw();
        }
    }

    private void Redraw() {
        SetText("txt", stringValue);
    }

    /// <summary>
    /// Every descendant named txtName gets the text; a null or empty string leaves the previous
    /// text in place.
    /// </summary>
    protected void SetText(string txtName, string str) {
        GameObject[] objs = findWithNameDeepSet(txtName);
        if (str != null && str.Length > 0) {
            for (int i=0; i<objs.Length; i++) {
                ObjectText txt = objs[i].GetComponent<ObjectText>();
                txt.setTextAll(str);
                txt.redraw();
            }
        }
    }

    protected virtual string getStringValue() { return null;  }

}
