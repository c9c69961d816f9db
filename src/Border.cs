/*
 * Fits a frame laid out for a 3:4 portrait screen to the real aspect ratio when the object starts.
 * The "tracery-3" pieces and "page-bg" are stretched vertically. The "tracery-1" and "tracery-2"
 * edge pieces are shifted vertically so they stay at the screen edges.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Border : ObjBase {
    void Start() {
        Resize();
    }

    private void Resize() { 
        // tracery-3 в рамке
        foreach (GameObject o in this.findWithNameDeepSet("tracery-3"))
            fitSize(o);
        // на весь экран
        fitSize(this.findWithNameDeep("page-bg"));

        // обрезаем до краёв экрана
        shift(this.findWithNameDeep("tracery-1"));
        shift(this.findWithNameDeep("tracery-2"));
    }
    private void fitSize(GameObject obj) {
        Vector3 scale = obj.transform.localScale;
        // Screen height/width relative to 1024/768 (Camera2D's targets); a 1080x1920 screen gives
        // 1.778 / 1.333 ≈ 1.333, and a 768x1024 screen gives 1.
        float ratio = (float)Screen.height / Screen.width / 1.33333334f;
        obj.transform.localScale = new Vector3(scale.x, scale.y * ratio, scale.z);
    }
    private void shift(GameObject obj) {
        float ratio = (float)Screen.height / Screen.width / 1.33333334f;
        float realY = TouchObject.screenToWorldY(Screen.height / 2f);
        float targetY = realY / ratio;
        float deltaY = realY - targetY;
        Debug.Log(Camera2D.targetHeight + " real=" + Screen.height + " targetY=" + targetY + " realY=" + realY);
        Vector3 delta = deltaY * Vector3.up;
        // Pieces below the centre move down and the others up, so the top and bottom edges move by
        // the same amount in opposite directions.
        if (obj.transform.localPosition.y < 0)
            delta = deltaY * Vector3.down;
        obj.transform.localPosition += delta;
    }
}
