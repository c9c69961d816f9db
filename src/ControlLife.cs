/*
 * Lives display made of heart sprites, filled up to the current life count, and a countdown text
 * until the next life is restored. On the first Redraw the children are sorted by index; the one
 * with ObjectText becomes the timer and the rest are hearts in order. Update redraws every frame,
 * but sprites and text change only when the life count or the whole second changes.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class ControlLife : ObjBase {

    public Sprite heartOn;
    public Sprite heartOff;

    List<SpriteRenderer> sprites;
    ObjectText txt;

    int life = -1;
    int seconds = -1;

    void init() {
        GameObject[] objs = GetChilds();
        objs = PUBLIC.SortByIndex(objs);
        sprites = new List<SpriteRenderer>();
        for (int i=0; i<objs.Length; i++) {
            ObjectText tmpTxt = objs[i].GetComponent<ObjectText>();
            if (tmpTxt != null) {
                txt = tmpTxt;
                txt.gameObject.SetActive(false);
            } else
                sprites.Add(objs[i].GetComponent<SpriteRenderer>());
        }
    }

    public void Redraw() {
        if (sprites == null)
            init();
        int current_life = ACCOUNT.GetLife();
        if (life != current_life) {
            life = current_life;
            for (int i=0; i<sprites.Count; i++) {
                // Heart i is on when i < life; life 3 lights hearts 0, 1 and 2.
                Sprite newSprite = (i <= life-1 ? heartOn : heartOff);
                sprites[i].sprite = newSprite;
            }

        }
        double sec_d = LifeManager.GetLifeSeconds();
        // A value of int.MaxValue or more leaves the timer text as it was.
        if (sec_d < int.MaxValue) {
            int sec = Mathf.RoundToInt((float)sec_d);
            if (sec != seconds) {
                seconds = sec;
                // The timer is hidden once the rounded seconds no longer exceed one frame's
                // duration.
                if (seconds > Time.deltaTime) {
                    // Shows the restore time minus the returned seconds, clamped at 0; with the
                    // default 1800 and 125 returned, 1675 seconds shows as "27:55".
                    int txt_sec = Mathf.Max(0, BALLANCE.LIFE_RESTORE_TIME - seconds);
                    txt.gameObject.SetActive(true);
                    int minutes = Mathf.FloorToInt(txt_sec / 60f);
                    int secPart = txt_sec - (minutes * 60);
                    // Each part is zero-padded to two digits.
                    string strM = (minutes<10 ? "0" + minutes.ToString() : minutes.ToString());
                    string strS = (secPart<10 ? "0" + secPart.ToString() : secPart.ToString());
                    txt.setTextAll(strM + ":" + strS);
                    txt.redraw();
                } else
                    txt.gameObject.SetActive(false);
            }
        }
    }
    void Update() {
        Redraw();
    }
}
