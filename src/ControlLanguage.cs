/*
 * Language button shown at full opacity when its language is current and dimmed to 0.3 otherwise.
 * Each frame it follows changes made by other language buttons. A tap that switches it on makes
 * its language current and saves it to the account.
 */
using UnityEngine;

public class ControlLanguage : TouchObject {

    public Language language;

    bool state = false;

    void Start() {
        if (PUBLIC.language == language)
            SetState(true);
        else
            SetState(false);
    }

    private void SetState(bool active) {
        state = active;
        if (active)
            SetAlpha(1);
        else
            SetAlpha(0.3f);
    }

    protected override void Update_This() {
        if (PUBLIC.language != language && state) {
            SetState(false);
        }        
        if (PUBLIC.language == language && !state) {
            SetState(true);
        }
    }

    protected override void onTapAction() {
        // Tapping the already active button turns it off without changing the language, and the
        // next Update_This turns it back on because PUBLIC.language still matches.
        SetState(!state);
        if (state) {
            PUBLIC.language = language;
            ACCOUNT.SetLanguage(language);
            ACCOUNT.Save();
        }
    }   
}
