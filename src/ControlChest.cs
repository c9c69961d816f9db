/*
 * Tappable chest button that shows how many timed chests are ready and plays its animation while
 * any are. Update_This polls the count every frame and redraws only when it changes. A tap opens
 * the chests menu once.
 */
using UnityEngine;

public class ControlChest : TouchObject {

    private GameObject menu = null;
    /// <summary>
    /// Starts at -1 because a real count is never below 0, so the first update always redraws.
    /// </summary>
    int openChestsCount = -1;
    ObjectText txt;
    Animation anime;

    void Awake() {
        txt = findWithNameDeep("txt").GetComponent<ObjectText>();
    }

    void Redraw() {
        if (anime == null)
            anime = findWithNameDeep("chest").GetComponent<Animation>();
        if (openChestsCount > 0) {
            txt.gameObject.SetActive(true);
            txt.setTextAll(openChestsCount.ToString());
            txt.redraw();
            anime.Play();
        } else {
            txt.gameObject.SetActive(false);
            anime.Stop();
            AnimationState state = anime[anime.clip.name];
            // Rewinds the clip to its first frame so the chest rests in its starting pose.
            state.time = 0;
        }
    }
    protected override void onTapAction() {
        // The menu handle is kept, so later taps do nothing while it is set.
        if (menu == null)
            menu = PUBLIC.OpenMenu("MENU-CHESTS", 20);
    }

    private int getChestsCount() {
        var chests = ChestManager.GetOpenChests();
        if (chests != null)
            return chests.Count;
        return 0;
    }

    protected override void Update_This() {
        int count = getChestsCount();
        if (count != openChestsCount) {
            openChestsCount = count;
            Redraw();
        }
    }
}
