/*
 * Persistent bootstrap object that sets up services, routes string messages and periodically
 * unloads unused assets. Awake runs setup in order, keeps the object across scene loads, and hands
 * Go to BALLANCE.Load instead of calling it. Go activates a randomly picked ad network, updates
 * notifications and only then sets the static ready flag that IsReady reports. MessageManager
 * turns messages into URL opens, level or scene loads, or broadcasts. All OpenGame overloads
 * funnel into the RecordLevel version, which checks access before loading the scene.
 */
using UnityEngine;
using System;

public class Root : MonoBehaviour {

	private float unloadTime;

	public static GameObject		controlIngame = null;
	public static GameObject 		controlSpecial;
	public static GameObject 		controlHome;
	public static GameObject 		controlChest;
	public static ControlWeapon 	controlWeapon;

    /// <summary>
    /// Static, so once Go sets it, it stays true for the rest of the run; it is false until then.
    /// </summary>
    static bool ready = false;
    
    void Awake() {
		Debug.Log ("------ ROOT.Awake");

		PUBLIC.createDarkness ();
		if (ACCOUNT.GetVersion () == RecordAccount.Version.FULL) {
            PUBLIC.switchToFull ();
		}

		PUBLIC.language = Language.Russian;

		// flurry
		FLURRY.open ();

		LifeManager.Init ();

		SoundManager.persons = SoundManager.CreateManager ("PERSONS-SOUND");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		DontDestroyOnLoad(gameObject); // static object between game levels - only one instance

		IAB.Init();

        BALLANCE.Load(Go);
	}

    void Go() {
        AD.AdNet adnet = AD.GetRandomAdNet();
        AD.Activate(adnet);

        Notifications.UpdateAll ();

        ready = true;
    }

    public static bool IsReady()
    {
        return ready;
    }
	
	/// <summary>
	/// URLs are opened first, and nothing more is done with them. "MESSAGE_OPEN_GAME:id" is split
	/// on ':' and parts[1] taken as the level id, so a bare "MESSAGE_OPEN_GAME" with no id throws.
	/// </summary>
	public void MessageManager(string message) {
		
		string[] parts = null;
		if (message.Contains("http://") || message.Contains("https://")) {
			goToURL(message);
			return;
		}
        // Any message containing this text, such as MESSAGE_OPEN_GAME:12, is reduced to the bare
        // case label, with parts = [MESSAGE_OPEN_GAME, 12] kept for the level id.
        if (message.Contains("MESSAGE_OPEN_GAME")) {
			parts = message.Split( new char[]{':'} );
			message = "MESSAGE_OPEN_GAME";
		}
		switch (message) {
		case "MESSAGE_OPEN_GAME":
			OpenGame(parts[1]);
			break;
		case "MESSAGE_NEXT_GAME":
			OpenGameNext();
			break;
		case "MESSAGE_RESTART_GAME":
			OpenGame(Game.GetCurrLevel());
			break;
		case "MESSAGE_MAIN_MENU":
			OpenScene("index");
			break;
		case "MESSAGE_INDEX_MENU":
			OpenScene("index");
			break;
		case "MESSAGE_BUY_MENU":
			OpenScenePurchase();
			break;
		case "MESSAGE_OTHER_APPS":
			OpenScene("other-apps");
			break;
        default:
                if (message.Contains("http://")) {
                    Application.OpenURL (message);
                } else {
			    SendMessageDown(message);
			    }
			break;
		}
	}

	public void SendMessageDown(string message) {
		// null and PLAY are dropped. Other messages go to CatchMessage on this object and its
		// children, with no error when nothing handles them.
		if (message != null && message != "PLAY") {
			this.BroadcastMessage( "CatchMessage", message, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void OpenScenePurchase() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			OpenScene("purchase-ios");
		} else {
			OpenScene("purchase-android");
		}
	}

	public static void OpenScene(string sceneName) {
		PUBLIC.StartScene (sceneName);
	}

    public static void OpenGame(RecordLevel level) {
        if (level != null) {
            // Full accounts open any level; otherwise only free levels open, and the rest lead to
            // the purchase scene.
            if (ACCOUNT.IsFull () || LEVELS.IsFreeLevel(level.id)) {
                Game.SetCurrLevel (level);
                OpenScene (level.visual);
            } else {
                OpenScenePurchase ();
            }
        } else {
            // Last level - open ending
            OpenScene("end");
        }
	}

    public static void OpenGame(string level_id) {
        OpenGame(LEVELS.GetLevel(level_id));
    }

    public static void OpenGame(int sceneIndex) {
        OpenGame(LEVELS.GetLevel(sceneIndex));
    }

    public static void OpenGameNext() {
        RecordLevel curLevel = Game.GetCurrLevel ();
        if (curLevel != null) {
            RecordLevel nextLevel = LEVELS.GetNextLevel (curLevel.id);
            if (nextLevel != null) {
                OpenGame (nextLevel);
            } else {
                // With no next level, the last index leads to the ending and any other index to
                // purchase. Nothing happens when no current level is set.
                if (LEVELS.GetLevelIndex (curLevel.id) >= LEVELS.GetLevelsCount () - 1) {
                    OpenScene ("end");
                } else {
                    OpenScenePurchase ();
                }
            }

        }

    }

	void goToURL(string url) {
		Application.OpenURL (url);
	}
	
	void Update() {
		refreshMemory ();
	}
	
	void refreshMemory() {
		
		float time = Time.time - unloadTime;
		
		// unloadTime starts at 0, so the first unload happens once Time.time passes 5. For
		// example, at 5.2 it unloads, and the next unload is due after 10.2.
		if (time > 5.0f) {
			Resources.UnloadUnusedAssets();
			unloadTime = Time.time;
		}
	}


}
