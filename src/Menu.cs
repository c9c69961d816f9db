using UnityEngine;

/// <summary>
/// Base of the menus: standard buttons, texts, close then onKillAction, and the pause, no-money and
/// weapon-about menus.
/// </summary>
public class Menu : ObjBase {

	public const string MENU_MESSAGE_START = "MENU_MESSAGE_START";
	public const string MENU_MESSAGE_NEXT = "MENU_MESSAGE_NEXT";
	public const string MENU_MESSAGE_REPLAY = "MENU_MESSAGE_REPLAY";
	public const string MENU_MESSAGE_MAIN = "MENU_MESSAGE_MAIN";

	public System.Action onKillAction = null;

	void Awake() {
		attachTapAction(gameObject, "button-close", Close);
		attachTapAction(gameObject, "button-replay", onReplay);
		attachTapAction(gameObject, "button-next", onNext);
		attachTapAction(gameObject, "button-main", onMain);
		init();
	}

	/// <summary>
	/// Go runs once the menu has appeared (after the caller's Init).
	/// </summary>
	void Start() {
		Go();
	}

	protected override void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			onAndroidEscape();
		}
		base.Update();
	}

	protected virtual void init() {
	}

	protected virtual void Go() {
	}

	protected virtual void onClose() {
	}

	protected virtual void onAndroidEscape() {
	}

	protected virtual void onReplay() {
		SendMessage(MENU_MESSAGE_REPLAY);
		Close();
	}

	protected virtual void onNext() {
		SendMessage(MENU_MESSAGE_NEXT);
		Close();
	}

	void onMain() {
		SendMessage(MENU_MESSAGE_MAIN);
		Close();
	}

	/// <summary>
	/// onClose, the menu goes away, then onKillAction runs.
	/// </summary>
	public void Close() {
		onClose();
		Delete();
		if (onKillAction != null) {
			onKillAction();
		}
	}

	// Texts ---------------------------

	protected void SetText(string name, string text) {
		SetText(gameObject, name, text);
	}

	/// <summary>
	/// Shows text on the ObjectText named name under obj; null shows nothing.
	/// </summary>
	protected static void SetText(GameObject obj, string name, string text) {
		GameObject txtObj = findWithNameDeep(obj, name);
		if (txtObj != null) {
			ObjectText txt = txtObj.GetComponent<ObjectText>();
			txt.setTextAll(text != null ? text : "");
			txt.redraw();
		}
	}

	// Taps ----------------------------

	/// <summary>
	/// The action runs on a tap on obj (a TouchObject is added when it has none).
	/// </summary>
	public static void attachTapAction(GameObject obj, System.Action action) {
		TouchObject touchObj = obj.GetComponent<TouchObject>();
		if (touchObj == null) {
			touchObj = obj.AddComponent<TouchObject>();
		}
		touchObj.onTapActionExtern = action;
	}

	/// <summary>
	/// Attaches the action to the child named name, when there is one.
	/// </summary>
	public static void attachTapAction(GameObject obj, string name, System.Action action) {
		GameObject button = findWithNameDeep(obj, name);
		if (button != null) {
			attachTapAction(button, action);
		}
	}

	// Menus ---------------------------

	/// <summary>
	/// The pause menu under parent; the game stays paused until it closes, then onClosed runs.
	/// </summary>
	public static Menu OpenPause(Transform parent, System.Action onClosed) {
		Menu menu = PUBLIC.OpenMenu("MENU-PAUSE").GetComponent<Menu>();
		menu.transform.parent = parent;
		Game.pauseCount++;
		menu.onKillAction = delegate {
			Game.pauseCount--;
			if (onClosed != null) {
				onClosed();
			}
		};
		return menu;
	}

	/// <summary>
	/// Tells how many coins are missing.
	/// </summary>
	public static Menu OpenNoMoney(Money money) {
		Menu menu = PUBLIC.OpenMenu("MENU-NO-MONEY").GetComponent<Menu>();
		SetText(menu.gameObject, "txt-cost", money.ingame.ToString());
		return menu;
	}

	public static MenuWeaponAbout CreateMenuWeaponAbout(Match3Item.Type type, System.Action onComplete) {
		MenuWeaponAbout menu = PUBLIC.OpenMenu("MENU-WEAPON-ABOUT").GetComponent<MenuWeaponAbout>();
		menu.Init(type);
		menu.onKillAction = onComplete;
		return menu;
	}
}
