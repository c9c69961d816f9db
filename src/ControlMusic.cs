/*
 * Music toggle that mirrors SoundManager's mute state; the button is on while music plays. Each
 * frame it follows mute changes made elsewhere. A tap applies the button's state and stores it in
 * the account.
 */
using UnityEngine;

public class ControlMusic : ObjectButton {

    bool muted = false;


    protected override void Init() {
        muted = SoundManager.MANAGER.isMuted();
        if (muted)
            SetState(false);
        else
            SetState(true);
    }

    protected override void Update_This() {
        bool mute = SoundManager.MANAGER.isMuted();
        if (mute != muted) {
            SetState(!mute);
            muted = mute;
        }
    }

    protected override void onTap() {
        if (GetState())
            SoundManager.MANAGER.Unmute();
        else 
            SoundManager.MANAGER.Mute();
        muted = SoundManager.MANAGER.isMuted();
        // Stored as the inverse of muted, so true means music on.
        ACCOUNT.SetMusicState(!muted);
        ACCOUNT.Save();
    }

}
