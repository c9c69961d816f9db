using UnityEngine;

/// <summary>
/// No lives left: buy lives for coins (the no-money menu when coins are short) or leave.
/// </summary>
public class MenuNoLife : Menu {

	System.Action onBuy;
	System.Action onExit;

	protected override void init() {
		attachTapAction(gameObject, "button-buy", onButtonBuy);
		attachTapAction(gameObject, "button-exit", onButtonExit);
	}

	public void Init(System.Action onBuy, System.Action onExit) {
		this.onBuy = onBuy;
		this.onExit = onExit;
		SetText("txt-cost", BALLANCE.LIFE_COST.ToString());
	}

	/// <summary>
	/// The purchase itself is onBuy's, run once the menu has closed.
	/// </summary>
	void onButtonBuy() {
		int missing = BALLANCE.LIFE_COST - ACCOUNT.GetMoney().ingame;
		if (missing <= 0) {
			onKillAction = onBuy;
			Close();
		} else {
			OpenNoMoney(new Money() {ingame = missing});
		}
	}

	void onButtonExit() {
		onKillAction = onExit;
		Close();
	}
}
