using UnityEngine;

/// <summary>
/// An on/off button: a tap flips the state, then onTap runs.
/// </summary>
public class ObjectButton : TouchObject {

	public bool state = true;

	void Start() {
		Init();
	}

	protected virtual void Init() {
	}

	protected virtual void onTap() {
	}

	protected override void onTapAction() {
		SetState(!state);
		onTap();
	}

	public bool GetState() {
		return state;
	}

	/// <summary>
	/// Off is shown dimmed.
	/// </summary>
	public void SetState(bool state) {
		this.state = state;
		SetAlpha(state ? 1f : 0.3f);
	}
}
