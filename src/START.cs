/*
 * Loading screen that waits until the screen orientation fits the target layout, then loads the
 * main scene asynchronously and shows its progress. Start finds the two text objects and hides the
 * percent label. Update keeps calling CheckOrientation until correctRotation passes; then the
 * label is shown, the loading text is set and a timer starts. Half a second later the load begins
 * once, and each frame afterwards writes its progress as a percentage.
 */
using UnityEngine;

public class START : ObjBase {

    private bool toLoad = false;
    private AsyncOperation async;

    private ObjectText txt, txtPercent;

    private float startTime = -1.0f;

    void Start() {
        txt = findWithNameDeep("txt").GetComponent<ObjectText>();
        txtPercent = findWithNameDeep("txt-percent").GetComponent<ObjectText>();
        txtPercent.gameObject.SetActive (false);

        CheckOrientation ();
    }

    bool isLandscape() {
        if (Screen.orientation == ScreenOrientation.Landscape ||
            Screen.orientation == ScreenOrientation.LandscapeLeft ||
            Screen.orientation == ScreenOrientation.LandscapeRight
        ) {
            return true;
        }
        return false;
    }

    bool isPortrait() {
        if (Screen.orientation == ScreenOrientation.Portrait ||
            Screen.orientation == ScreenOrientation.PortraitUpsideDown
        ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Non-Android platforms always pass. On Android the orientation must match the target shape: a
    /// 1024 by 768 target passes only in landscape, and a square target never passes.
    /// </summary>
    bool correctRotation() {
        bool ret = false;
        if (Application.platform != RuntimePlatform.Android) {
            ret = true;
        }
        if (Camera2D.targetWidth > Camera2D.targetHeight && isLandscape()) {
            ret = true;
        }
        if (Camera2D.targetWidth < Camera2D.targetHeight && isPortrait()) {
            ret = true;
        }
        return ret;
    }

    void CheckOrientation() {
        if (correctRotation() ) {
            ObjBase.Delete(findWithNameDeep("star"));
            txtPercent.gameObject.SetActive (true);
            txt.setText (RecordLocalization.getStringLoc ("loading"));
            txt.redraw ();

            startTime = Time.time;
            toLoad = true;
        }
    }

    void setProgress(float progress) {
        // Rounds to a whole percent, so progress 0.9 shows 90%.
        int percent = Mathf.RoundToInt (progress * 100.0f);
        txtPercent.setTextAll (percent.ToString() + "%");
        txtPercent.redraw ();
    }

    void Update() {
        if (toLoad == true ) {
            if (Time.time - startTime > 0.5f) {
                if (async == null) {
                    string sceneName = "main";

                    async = Application.LoadLevelAsync (sceneName);
                }
            }
        } else {
            CheckOrientation ();
        }

        if (async != null) {
            if (async.isDone == true) {
                setProgress (1.0f);
            } else {
                setProgress (async.progress);
            }

        }

    }

}
