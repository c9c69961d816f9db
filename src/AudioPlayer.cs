/*
 * Queues audio clips on a single component attached to the root object and plays them in order.
 * Each clip waits out its own delay first, and an optional callback runs once that clip has
 * finished. The static PlayAudio creates that component on first use and only appends to the
 * queue. Update runs every frame and does all the playing by watching the AudioSource's isPlaying
 * flag.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class AudioPlayer : ObjBase {

    /// <summary>
    /// Shared instance, created lazily by PlayAudio; every static call feeds this one queue.
    /// </summary>
    private static AudioPlayer audioPlayer = null;
    private ArrayList audioList;
    private AudioSource audioSource;
    /// <summary>
    /// Item whose clip is playing now, kept until the source goes quiet so that its action can be
    /// invoked afterwards.
    /// </summary>
    private ListItem currItem;

    public static void PlayAudio(AudioClip clip, System.Action action, float delayBefore) {
        if (audioPlayer == null) {
            audioPlayer = ROOT.gameObject.AddComponent<AudioPlayer>();
        }
        audioPlayer.playAudio(clip, action, delayBefore);
    }



    private class ListItem {
        public AudioClip clip;
        public System.Action action;
        public float delay;
    }

    void Start() {
        audioSource = this.gameObject.GetComponent<AudioSource>();
        if (audioSource == null) {
            audioSource = this.gameObject.AddComponent<AudioSource>();
        }
        if (audioList == null) {
            audioList = new ArrayList();
        }
    }

    public void clearAudioList() {
        if (audioList != null) {
            audioList.Clear();
        }
        audioList = new ArrayList();
    }
    public void playAudio(AudioClip clip, System.Action action, float delayBefore) {
        if (audioList == null) {
            audioList = new ArrayList();
        }
        audioList.Add(new ListItem { clip = clip, action = action, delay = delayBefore});
    }
    private void playAudioVoice(AudioClip clip) {
        playAudio(clip);
    }

    void Update() {
        if (!audioSource.isPlaying) {
            if (currItem != null) {
                if (currItem.action != null) {
                    // The finished item's callback runs before the next item is taken, so a
                    // callback can still enqueue more clips that join the same queue.
                    currItem.action();
                }
                currItem = null;
            }

            if (audioList.Count>0) {
                currItem = (ListItem)audioList[0];
                // The clip waits out its delay first.
                if ((currItem.delay -= Time.deltaTime) > 0) {
                    // The head item stays in the list with its reduced delay, so the countdown
                    // resumes next frame; a delay of 0.5 at 60 fps takes about 30 frames.
                    currItem = null;
                    return;
                }
                playAudioVoice(currItem.clip);
                // The item is removed only once its clip has started, so a waiting head item holds
                // back everything queued behind it.
                audioList.RemoveAt(0);
            }
        }
    }
}
