/*
 * Base class for a level scene, driving it from load to close. Awake binds the level record,
 * merges scenes and cameras, and sets up the interface and sound. Start waits for the darkness to
 * lower, then Go either begins play at once or leaves that to the intro menu's start message.
 * Update tracks pause time, the star count and the countdown, and fails the level when time runs
 * out. Win and fail messages land in CatchMessage, while closing raises the darkness before Kill
 * sends the chosen message on. The current game, level, quest and menu queue are static, so they
 * outlive each instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Game : ObjBase
{

	public const string MESSAGE_RESTART_GAME = "MESSAGE_RESTART_GAME";
	public const string MESSAGE_NEXT_GAME = "MESSAGE_NEXT_GAME";
	public const string MESSAGE_NEXT_QUEST = "MESSAGE_NEXT_QUEST";
	public const string MESSAGE_MAIN_MENU = "MESSAGE_MAIN_MENU";
	public const string MESSAGE_INDEX_MENU = "MESSAGE_INDEX_MENU";
	public const string MESSAGE_OPEN_GAME = "MESSAGE_OPEN_GAME";
	public const string MESSAGE_BUY_MENU = "MESSAGE_BUY_MENU";
	public const string MESSAGE_OTHER_APPS = "MESSAGE_OTHER_APPS";


	public static int bannerRoundCount = 0;

	protected static Camera mainCam = null;

	/// <summary>
	/// Awake sets currGame to the newest instance. currLevel is kept if it is already set, and
	/// otherwise looked up by scene name.
	/// </summary>
	protected static Game 			currGame 	= null;
	protected static RecordLevel 	currLevel 	= null;
	protected static RecordQuest 	currQuest 	= null;

	public bool interfaceOn = true;

	public static RecordQuest GetCurrQuest()
	{
		return currQuest;
	}

	public static void SetCurrQuest(RecordQuest quest)
	{
		Game.currQuest = quest;
	}

	public static RecordLevel GetCurrLevel()
	{
		return currLevel;
	}

	public static void SetCurrLevel(RecordLevel level)
	{
		Game.currLevel = level;
	}
	
	protected static GameObject 	pageIndex			= null;
	/// <summary>
	/// Kill writes these from the closing level's id and kill message, so they survive the deleted
	/// instance.
	/// </summary>
	protected static string		 	closedPageId 		= null;

	protected static string 		lastOnKillMessage	= null;

	public string onGoMessage = null;
	
	public AudioClip soundEnvironment = null;
	public AudioClip soundStart = null;
	public AudioClip soundWin = null;
	public AudioClip soundFail = null;
	
	public string messageToStart = null;
	public string messageToWin = null;
	public string messageToFail = null;
	
	public string 			onStartMessage 			= null;
	public string 			onFinishMessage 		= null;
	
	public string 			onWinMessage 			= null;
	public string 			onFailMessage 			= null;
	
	
	
	/// <summary>
	/// Kill sends this after the darkness rises; the menu handlers set it to choose where to go
	/// next.
	/// </summary>
	public string 			onKillMessage			= null;
	public System.Action 	onKillAction			= null;
	
	protected Interface 	interFace				= null;
	protected bool			killThis				= false;
	protected bool 			closeThis 				= false;

	protected bool 			ready					= false;

	protected bool			finished				= false;
	/// <summary>
	/// steps is lowered when extra steps are bought, and steps_complete is passed to analytics on a
	/// win.
	/// </summary>
	protected int 			steps					= 0;
	protected int 			steps_complete 			= -1;
	protected bool 			started					= false;
	
	/// <summary>
	/// Global pause counter; Update pauses the level while it is above zero.
	/// </summary>
	public static int 		pauseCount 				= 0;
	private bool 			paused 					= false;
	
	/// <summary>
	/// Stays -1 until StartGame runs, and Update checks it before reading input.
	/// </summary>
	protected float 		startTime				= -1;
	private float 			pauseTime				= -1;
	
	private bool 			playVideo 				= false;
	
	/// <summary>
	/// Last star count pushed to the interface. It starts at -1 so the first timed frame always
	/// pushes.
	/// </summary>
	private int 			lastStars				= -1;

	private bool soundStartPlaying = false;

	/// <summary>
	/// Menus waiting to open; Update opens one per frame.
	/// </summary>
	protected static List<MenuRequest>	requestedMenu	= null;
	
	protected GameObject[] helpers = null;

	private RecordAward award = null;

	private System.Action afterCloseAction = null;
	
	static Dictionary<string, int> ar;
	
	public bool Ready()
	{
		return ready;
	}

	void Awake()
	{
		// A level set before the scene loaded takes priority over one derived from the scene name.
		if (currLevel == null)
		{
			currLevel = defineRecordLevel();
		}

		initROOT();

        // Runs before this object is parented, so this scene's camera and objects replace those of
        // scenes already loaded.
        RemoveCameras();

        if (PUBLIC.DARKNESS != null)
        {
            iTween.Stop(PUBLIC.DARKNESS.gameObject);
        }

        transform.parent = ROOT.transform;

        currGame = this;
		
		if (interfaceOn) 
		{
			initInterface();
		}
		
		SoundManager.init();
		
		SoundManager.MANAGER.startSound(soundEnvironment);

		if (!ACCOUNT.GetMusicState())
		{
			SoundManager.MANAGER.Mute();
		}

		// Init is the subclass hook. The interface is hidden after it and shown again by
		// StartGame.
		Init();

		if (interFace != null)
		{
			interFace.gameObject.SetActive(false);
		}

		// Objects tagged HELPER stay hidden until play starts.
		helpers = GameObject.FindGameObjectsWithTag("HELPER");
		if (helpers != null)
		{
			foreach (GameObject helper in helpers)
			{
				helper.SetActive(false);
			}
		}
		
		ready = true;
	}

	private RecordLevel defineRecordLevel()
	{
		string levelName = Application.loadedLevelName;
		RecordLevel newRecordLevel = LEVELS.GetLevelByVisual(levelName);

		return newRecordLevel;
	}

	public void Start()
	{
		// Play stays frozen until the darkness has lowered and Go runs.
		freeze();
		PUBLIC.downDarkness(Go);

		if (interfaceOn)
		{
			outMenuIntro();
		}
	}

	protected void SoundStartPlay()
	{
		// Lowers the music to 0.3 while the start clip plays. Update restores full volume once the
		// AudioSource stops.
		if (soundStart != null)
		{
			SoundManager.MANAGER.setVolume(0.3f);
			playAudio(soundStart);
			soundStartPlaying = true;
		}
	}

	private void initInterface()
	{
		string resName = "INTERFACE";
		
		// Reuses an existing INTERFACE child, or else loads one from Resources. Levels with a
		// timeCooper get the countdown and the star thresholds.
		GameObject interfaceObj = findWithNameDeep(resName);
		
		if (interfaceObj == null)
		{
			interfaceObj = Instantiate(Resources.Load(resName), transform.position, transform.rotation) as GameObject;
		}
		interfaceObj.transform.parent = transform;
		interfaceObj.name = resName;
		interFace = interfaceObj.GetComponent<Interface>();


		if (currLevel != null && currLevel.timeCooper > 0)
		{
			outTime(currLevel.timeCooper);
			interFace.InitStars(currLevel.timeCooper, currLevel.timeSilver, currLevel.timeGold);
		}
	}
	
	public virtual void Go()
	{
		unfreeze();

		if (onGoMessage != null)
		{
			SendMessage(onGoMessage);
		}

		// Without a level or an interface, no intro menu will send the start message, so play
		// begins here.
		if ((currLevel == null) || !interfaceOn)
		{
			StartGame();
		}
	}

	
	protected virtual void StartGame()
	{
		startTime = Time.time;
		pauseTime = Time.time;
		if (interfaceOn)
		{
			// A level plays only when the interface is on: it starts, spends a life and is logged.
			started = true;
			ACCOUNT.SpendLife();
			FLURRY.levelStart(currLevel);
		}
		
		if (interFace != null)
		{
			interFace.gameObject.SetActive(true);
		}
		
		if (helpers != null)
		{
			foreach (GameObject helper in helpers)
			{
				helper.SetActive(true);
			}
		}
	}

	void outMenuIntro()
	{
		// With no lives left, the player must buy lives or leave instead of seeing the intro.
		if (ACCOUNT.GetLife() > 0)
		{
			MenuIntro menu = PUBLIC.OpenMenu("MENU-INTRO").GetComponent<MenuIntro>();
			menu.Init(currLevel);
			menu.transform.parent = transform;
		}
		else
		{
			MenuNoLife menu = PUBLIC.OpenMenu("MENU-NOLIFE").GetComponent<MenuNoLife>();
			menu.Init(OnBuyLife, OnExit);
		}
	}

	void OnBuyLife()
	{
		// Refills lives and charges the in-game cost, then reopens the entry menu, which now shows
		// the intro.
		ACCOUNT.AddLife(BALLANCE.MAX_LIFE);
		ACCOUNT.DecMoney(new Money() {ingame = BALLANCE.LIFE_COST});
		outMenuIntro();
	}

	void OnExit()
	{
		Debug.Log("-- game exit --");
		Close(MESSAGE_MAIN_MENU);
	}

	System.Collections.IEnumerator outMenuWinIE(int stars, string strResult, RecordAward award)
	{
		// The win menu opens one second after the win.
		yield return new WaitForSeconds(1);
		outMenuWin(stars, strResult, award);
	}

	void outMenuWin(int stars, string strResult, RecordAward award)
	{
		MenuStartEndGame menu = PUBLIC.OpenMenu("MENU-WIN").GetComponent<MenuStartEndGame>();
		menu.Init(null, strResult, currLevel.txt_finish.getString(), currLevel.audio_finish, stars, award);
		menu.transform.parent = transform;
	}

	void outMenuFail()
	{
		MenuStartEndGame menu = PUBLIC.OpenMenu("MENU-FAIL").GetComponent<MenuStartEndGame>();
		menu.InitFail(null, currLevel.txt_fail.getString(), currLevel.audio_fail, onBuySteps);
		menu.transform.parent = transform;
	}

	void onBuySteps()
	{
		// Does nothing when the player can't afford it. Otherwise it lowers steps by
		// EXTRA_STEPS_COUNT and resumes through ExtraGame.
		if (ACCOUNT.GetMoney().ingame >= BALLANCE.EXTRA_STEPS_COST)
		{
			ACCOUNT.DecMoney(new Money() {ingame = BALLANCE.EXTRA_STEPS_COST});
			steps -= BALLANCE.EXTRA_STEPS_COUNT;
			ExtraGame();
		}
	}

	protected virtual void ExtraGame()
	{
		// Clears finished so that win and fail messages count again.
		started = true;
		finished = false;
	}
	
	protected virtual void Init()
	{
	}

	/// <summary>
	/// Formats seconds as text. With dig, 75 gives "1:15" and 65 gives "1:05". Without dig, 5 gives
	/// "5" plus the localized sec word. Zero-padding applies only when there are minutes.
	/// </summary>
	protected string getTimeMinSec(float time, bool dig)
	{	
		int min = Mathf.FloorToInt(time/60);
		int sec = Mathf.FloorToInt(time - min * 60);
		
		string secText = sec.ToString();
		if (!dig)
		{
			secText += " " + RecordLocalization.getStringLoc("sec").getString();
		}
		
		if (min > 0)
		{
			if (sec < 10) 
			{
				secText = "0" + secText;
			}
			
			if (dig)
			{
				secText = min.ToString() + ":" + secText;
			}
			else
			{
				secText = min.ToString() + RecordLocalization.getStringLoc("min").getString() + " " + secText;
			}
			
		}
		
		return secText;
	}

	private void outTime(float time)
	{
		if (interFace != null)
		{
			// Shows the remaining time against the full timeCooper, formatted as m:ss.
			interFace.SetProgressCircle(Mathf.RoundToInt(currLevel.timeCooper), Mathf.RoundToInt(time), getTimeMinSec(time, true));
		}
	}

	protected virtual int currStars()
	{
		// Thresholds are checked gold first, then silver, then timeCooper. Past timeCooper, and on
		// untimed levels, the result is 0.
		if (currLevel != null && currLevel.timeCooper > 0)
		{
			float dt = Time.time - startTime;
			if (dt <= currLevel.timeGold)
			{
				return 3;
			}
			else if (dt <= currLevel.timeSilver)
			{
				return 2;
			}
			else if (dt <= currLevel.timeCooper)
			{
				return 1;
			}
		}

		return 0;

	}

	private void CheckAds()
	{
		// Once per REWARDED_VIDEO_DELAY, if no rewarded video is ready, the next ad source is
		// activated. The check time is stored in AD, so all games share it.
		if (Time.time - AD.lastCheckAdsTime > BALLANCE.REWARDED_VIDEO_DELAY && !AD.HasRewardedVideo())
		{
			AD.ActivateNext();
			AD.lastCheckAdsTime = Time.time;
		}
	}

	protected virtual void UpdateStars(int stars)
	{
		interFace.SetStars(stars);
	}

	void Update()
	{
		CheckAds();

		Update_This_Always();

		// Keys are read only during play, that is after the start and before a finish or kill.
		if (!finished && !killThis && startTime >= 0)
		{
			checkAndroidButtons();
		}

		
		if (soundStartPlaying)
		{
			if (GetComponent<AudioSource>() != null)
			{
				if (!GetComponent<AudioSource>().isPlaying)
				{
					soundStartPlaying = false;
					SoundManager.MANAGER.setVolume(1);
				}
			}
		}

		if (!killThis && !closeThis)
		{
			// The time spent paused is added to startTime so the timer skips it. Example: start at
			// 10, pause at 20, resume at 25 gives startTime 15, so 10 seconds have elapsed at 25.
			if (pauseCount > 0 && !paused) 
			{
				paused = true;
				pauseTime = Time.time;
				onPauseStart();
			}
			if (paused && pauseCount <= 0) 
			{
				float dt = Time.time - pauseTime;
				startTime += dt;
				paused = false;
				onPauseEnd();
			}
		}
		
		if (!paused) {
		
			if (!killThis && !closeThis) {
				Update_This();
				// Requested menus open one a frame once play runs.
				if (!frozen && HasRequestedMenu()) { requestedMenu[0].Open(); requestedMenu.RemoveAt(0); }
			}

			if (closeThis || killThis) {
				// Closing or killing waits until this object's AudioSource has stopped playing.
				// The return skips timing on that frame.
				if (GetComponent<AudioSource>() == null || !GetComponent<AudioSource>().isPlaying) {
					if (killThis) {
						Kill();
					} else if (closeThis) {
						closeThis = false;
						Close();
					}
					return;
				}
			}

			if (started && startTime >= 0 && currLevel != null)
			{
				// The interface is told only when the star count changes.
				int stars = currStars();
				if (interFace != null)
				{
					if (stars != lastStars)
					{
						UpdateStars(stars);
						lastStars = stars;
					}
				}

				if (currLevel.timeCooper > 0)
				{
					float dt = Time.time - startTime;
					if (dt <= currLevel.timeCooper)
					{
						outTime(currLevel.timeCooper - dt);
					}
					else
					{
						outTime(0);
						// Clearing started makes the timeout fail only once; finished keeps a later
						// win or fail message from counting.
						started = false;
						finished = true;
						GameFail();
					}
				}
			}
		}
	}
	
	protected virtual void onPauseStart()
	{
	}

	protected virtual void onPauseEnd()
	{
	}

	
	protected virtual void Update_This_Always()
	{
	}
	
	protected virtual void Update_This()
	{
	}


	public void Kill()					// if kill this -> don't use for close levels menu, index menu or other menu!
	{
		// Records the closing level's id and kill message in static fields. It plays the level
		// video only on the next-level path, sends the message, runs the action, then deletes this
		// object.
		killThis = false;

		if (currLevel != null)
		{
			closedPageId = currLevel.id;
		}
		else
		{
			closedPageId = null;
		}

		lastOnKillMessage = onKillMessage;

		if (playVideo)
		{
			if (currLevel.video != null && currLevel.video.Length > 0)
			{
				UnityEngine.Handheld.PlayFullScreenMovie (currLevel.video, Color.white, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
			}
		}

		SendMessage(onKillMessage);
		
		if (onKillAction != null) onKillAction();
		
		Delete();
	}

	public static void RemoveCameras(GameObject gameObject)
	{
		string cameraTag = "MainCamera";
		Transform cameraTrans = findSingleWithTag(gameObject.transform, cameraTag);
		GameObject mainCamera = cameraTrans != null ? cameraTrans.gameObject : null;
		// Falls back to the camera under the darkness's parent when this object has none.
		if (mainCamera == null && PUBLIC.DARKNESS != null)
		{
			mainCamera = findSingleWithTag(PUBLIC.DARKNESS.transform.parent, cameraTag).gameObject;
		}


		if (mainCamera != null)
		{
			GameObject[] cameras = GameObject.FindGameObjectsWithTag(cameraTag);
			if (cameras != null)
			{
				// With more than one tagged camera, the chosen one moves under ROOT, becomes
				// current and takes the darkness along at its old local position. The others are
				// destroyed.
				if (cameras.Length > 1)
				{
					for(int i = 0; i < cameras.Length; i++)
					{
						GameObject obj = cameras[i];
						if (obj == mainCamera)
						{
							obj.transform.parent = ObjBase.ROOT.transform;
							Camera cam = obj.GetComponent<Camera>();
							Camera.SetupCurrent(cam);

							Vector3 lp = PUBLIC.DARKNESS.transform.localPosition;
							PUBLIC.DARKNESS.transform.parent = obj.transform;
							PUBLIC.DARKNESS.transform.localPosition = lp;
						}
						else
						{
							GameObject.Destroy(obj);
						}
					}
				}
			}
		}


		// The last loaded scene is kept. Root objects of every other scene move into it, in
		// reverse order, and those scenes are unloaded.
		if (SceneManager.sceneCount > 1)
		{
			string thisSceneName = SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name;

			List<string> otherSceneNames = new List<string>();
			for (int i = 0; i < SceneManager.sceneCount; i++)
			{
				string sceneName = SceneManager.GetSceneAt(i).name;
				if (sceneName != thisSceneName)
				{
					otherSceneNames.Add(sceneName);
				}
			}

			foreach(string sceneName in otherSceneNames)
			{
				GameObject[] objs = SceneManager.GetSceneByName(sceneName).GetRootGameObjects();
				for (int i = objs.Length - 1; i >= 0; i--)
				{
					SceneManager.MoveGameObjectToScene(objs[i], SceneManager.GetSceneByName(thisSceneName));
				}
				SceneManager.UnloadScene(sceneName);
			}
		}
	}

	public void RemoveCameras()
	{
		RemoveCameras(gameObject);
	}

	protected void setAnimation(GameObject obj, AnimationClip clip)
	{
		setAnimation(obj, clip, 1.0f);
	}
	
	/// <summary>
	/// Adds the Animation component and the clip when missing. A negative speed starts from the
	/// clip's end, so it plays backward.
	/// </summary>
	protected void setAnimation(GameObject obj, AnimationClip clip, float speed)
	{
		Animation anim = obj.GetComponent<Animation>();
		if (anim == null)
		{
			anim = obj.AddComponent<Animation>();
		}
		if (anim.GetClip(clip.name)==null) 
		{
			anim.AddClip(clip, clip.name);
		}
		anim.clip = clip;
		
		AnimationState state = anim[clip.name];
		state.speed = speed;

		if (speed >= 0) state.time = 0;
		else state.time = state.length;
		anim.Play();
	}

	protected void GameWin()
	{
		// Uses strict comparisons and starts from 1, so a win past timeCooper still earns one
		// star, unlike currStars. With gold 30 and silver 60, a win at 45 s gives 2.
		int stars = 1;
		string strRes = null;
		float dt = Time.time - startTime;

		if (currLevel != null && currLevel.timeCooper > 0) 
		{
			if (dt < currLevel.timeGold)
			{
				stars = 3;
			} else if (dt < currLevel.timeSilver)
			{
				stars = 2;
			}

			strRes = RecordLocalization.getStringLoc("time").getString()+": "+getTimeMinSec(dt, false);
		}

		GameWin(stars, dt, strRes);
	}

	protected void GameWin(int stars, float dt)
	{
		string strRes = RecordLocalization.getStringLoc("time").getString()+": "+getTimeMinSec(dt, false);
		GameWin(stars, dt, strRes);
	}
	
	/// <summary>
	/// A value of 0 shows the localized "no" word instead of the digit.
	/// </summary>
	protected void GameWin(int stars, string strLocKey, int val)
	{
		string res = val.ToString();
		if (val == 0)
		{
			res = RecordLocalization.getStringLoc("no").getString();
		}
		
		string strRes = RecordLocalization.getStringLoc(strLocKey).getString()+": "+res;
		GameWin(stars, Time.time - startTime, strRes);
	}

	protected void GameWin(int stars, string strRes)
	{
		GameWin(stars, Time.time - startTime, strRes);
	}
	
	/// <summary>
	/// Every GameWin overload ends here. Award, analytics and account are updated and saved before
	/// the win sound, the messages and the delayed menu.
	/// </summary>
	protected void GameWin(int stars, float time, string strRes)
	{
		started = false;
		RecordAward award = BALLANCE.GetAward(currLevel.id, stars);

		FLURRY.levelComplete(currLevel.id, stars, steps_complete, time);
		ACCOUNT.AddAward(award);
		ACCOUNT.AddResults(currLevel.id, stars);
		ACCOUNT.Save();
		
		playAudio(soundWin);
		SendMessage(onWinMessage);
		SendMessage(onFinishMessage);
		
		
		
		StartCoroutine(outMenuWinIE(stars, strRes, award));
	}

	/// <summary>
	/// Records a 0-star result and opens the fail menu, which offers extra steps through
	/// onBuySteps.
	/// </summary>
	protected void GameFail()
	{
		started = false;

		FLURRY.levelFailed(currLevel.id);
		ACCOUNT.AddResults(currLevel.id, 0);

		
		playAudio(soundFail);
		outMenuFail();

		SendMessage(onFailMessage);
		SendMessage(onFinishMessage);
	}

	public void Close(System.Action onKillAction)
	{
		this.onKillAction = onKillAction;
		Close();
	}

	public void Close(string onKillMessage)
	{
		this.onKillMessage = onKillMessage;
		Close();
	}
	
	/// <summary>
	/// The kill message or action must be set before this call. Kill runs only after the darkness
	/// has risen.
	/// </summary>
	public void Close()
	{
		onClose();
		PUBLIC.riseDarkness(Kill);
	}

	protected virtual void onClose()
	{
	}

	void OnDestroy()
	{
	}

	public static Game GetCurrGame()
	{
		return currGame;
	}




	protected int getStars()
	{
		return -1;
	}
	

	

	protected void saveStars(int stars)
	{
	}


	public static bool isAvailable(int pageNumber)
	{
		return false;
	}

	
	// RATE------------------
	protected float simpleRate()
	{
		return simpleRate(5);
	}

	/// <summary>
	/// Fails in a row over failsMax, capped at 1. With 2 fails and max 5 this gives 0.4; 7 fails
	/// gives 1. It is 0 without a level.
	/// </summary>
	protected float simpleRate(int failsMax)
	{
		if (currLevel != null)
		{
			int fails = ACCOUNT.GetFailsInRow(currLevel.id);
			return Mathf.Min(1, (float)fails / failsMax);
		}
		else
		{
			return 0;
		}

	}

	/// <summary>
	/// Missing stars as a fraction: 0 stars gives 1 and 3 stars gives 0. It is 1 without a level.
	/// </summary>
	protected float simpleRateStars()
	{
		if (currLevel == null) return 1;
		int stars = ACCOUNT.GetStars(currLevel.id);
		return (3 - stars)/3f;
	}


	
	// REQUEST MENU ---------------


	public static void RequestMenu(string menu_name, float dz)
	{
		RequestMenu(null, Vector3.forward * dz, null, menu_name);
	}
	
	public static void RequestMenu (string menu_name, Vector3 dv)
	{
		RequestMenu(null, dv, null, menu_name);
	}

	public static void RequestMenu(Transform parent, Vector3 dv, string menu_name)
	{
		RequestMenu(parent, dv, null, menu_name);
	}

	public static void RequestMenu (Transform parent, Vector3 dv, Menu menu)
	{
		RequestMenu(parent, dv, menu, null);
	}

	/// <summary>
	/// Keeps request order and stores a Menu or a name, with parent and offset, for
	/// MenuRequest.Open.
	/// </summary>
	public static void RequestMenu(Transform parent, Vector3 dv, Menu menu, string menu_name)
	{
		if (requestedMenu == null)
		{
			requestedMenu = new List<MenuRequest>();
		}
		
		requestedMenu.Add(new MenuRequest() {menu = menu, menu_name = menu_name, parent = parent, dv = dv});
	}

	public static bool HasRequestedMenu()
	{
		if (requestedMenu != null && requestedMenu.Count > 0)
		{
			return true;
		}

		return false;
	}
	
	// other input Events-----------------
	private void checkAndroidButtons()
	{

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			onAndroidEscape();
		}
		
		if(Input.GetKeyDown(KeyCode.Home))
		{
			onAndroidHome();
		}
		
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			onAndroidMenu();
		}

		
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			onKeyboardLeft();
		}

		if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			onKeyboardRight();
		}

		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			onKeyboardUp();
		}

		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			onKeyboardDown();
		}

		if(Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
		{
			onKeyboardEnter();
		}
	}

	protected virtual void onAndroidHome()
	{
		Debug.Log("onAndroidHome");
	}
	
	protected virtual void onAndroidEscape()
	{
		Debug.Log("onAndroidEscape");
		if (interFace != null)
		{
			interFace.onPause();
		}
	}
	
	protected virtual void onAndroidMenu()
	{
		Debug.Log("onAndroidMenu");
	}

	protected virtual void onKeyboardLeft()
	{
		Debug.Log("onKeyboardLeft");
	}

	protected virtual void onKeyboardRight()
	{
		Debug.Log("onKeyboardRight");
	}

	protected virtual void onKeyboardUp()
	{
		Debug.Log("onKeyboardUp");
	}

	protected virtual void onKeyboardDown()
	{
		Debug.Log("onKeyboardDown");
	}

	protected virtual void onKeyboardEnter()
	{
		Debug.Log("onKeyboardEnter");
	}
	
	// Message processing -------------------------
	protected virtual void CatchMessage_This(string message)
	{
	}
	
	protected override void CatchMessage(string message)
	{
		switch (message)
		{
			// The intro menu's start message begins play, which also spends a life.
			case "MENU_MESSAGE_START":
				SendMessage(onStartMessage);
				SoundStartPlay();
				StartGame();
			break;
				
			case "MENU_MESSAGE_NEXT":
				onKillMessage = MESSAGE_NEXT_GAME;
				// Only this path plays the level video in Kill.
				playVideo = true;
				Close();
			break;
				
			case "MENU_MESSAGE_REPLAY":
				onKillMessage = MESSAGE_RESTART_GAME;
				Close();
			break;
				
			case "MENU_MESSAGE_MAIN":
				if (started)
				{
					FLURRY.levelAbort(currLevel);
				}
				onKillMessage = MESSAGE_INDEX_MENU;
				Close();
			break;
			
			default:
				// finished guards both branches, so only the first of a win, a fail or a timeout
				// counts.
				if (message == messageToWin && !finished)
				{
					finished = true;
					GameWin();
				}

				if (message == messageToFail && !finished)
				{
					finished = true;
					GameFail();
				}
			break;
		}

		// Subclasses see every message, including the ones handled above.
		CatchMessage_This(message);
	}
}
