using UnityEngine;

/// <summary>
/// Level intro: title, task and goals; its start button sends MENU_MESSAGE_START.
/// </summary>
public class MenuIntro : Menu {

	public int textMaxWidth = 25;

	protected override void init() {
		attachTapAction(gameObject, "button-start", onStart);
	}

	public void Init(RecordLevel level) {
		if (level == null) {
			return;
		}
		SetText("txt-title", level.txt_title != null ? level.txt_title.getString() : null);
		SetText("txt-task", level.txt_intro != null ? PUBLIC.formatString(level.txt_intro.getString(), textMaxWidth) : null);
		// One line a goal item ("PUMPKIN: 3" in the shown language), then the steps.
		string goals = "";
		if (level.goalScore != null) {
			foreach (Match3Item.Type type in level.goalScore.GetItemsTypes()) {
				goals += RecordLocalization.getStringLoc(type.ToString()).getString() + ": " + level.goalScore.GetScore(type) + "\n";
			}
		}
		if (level.steps > 0) {
			goals += RecordLocalization.getStringLoc("steps").getString() + ": " + level.steps;
		}
		SetText("txt-goals", goals);
	}

	void onStart() {
		SendMessage(MENU_MESSAGE_START);
		Close();
	}
}
