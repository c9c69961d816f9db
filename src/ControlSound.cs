/*
 * Sound toggle driving the global ObjBase.mute flag. Init sets the flag from the saved account
 * state, and each tap sets it from the button state and saves it.
 */
using UnityEngine;

public class ControlSound : ObjectButton {

    bool muted = false;


    protected override void Init() {
        if (ACCOUNT.GetSoundState()) {
            SetState(true);
            ObjBase.mute = false;
        }
        else {
            SetState(false);
            ObjBase.mute = true;
        }
    }
    protected override void onTap() {
        if (GetState())
            ObjBase.mute = false;
        else 
            ObjBase.mute = true;
        muted = ObjBase.mute;
        // Stored as the inverse of muted, so true means sound on.
        ACCOUNT.SetSoundState(!muted);
        ACCOUNT.Save();
    }

}
