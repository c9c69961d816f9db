using UnityEngine;

/// <summary>
/// The level select ("main", "index"): a cell per level, in play order, and the other-apps button.
/// A tapped level opens once this scene has closed.
/// </summary>
public class GameIndex : Game
{
	protected override void Init()
	{
		ObjectCell[] cells = GetComponentsInChildren<ObjectCell>(true);
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i].Init(LEVELS.GetLevel(i), onCell);
		}
		Menu.attachTapAction(gameObject, "button-others", onOthers);
	}

	void onCell(string level_id)
	{
		Close(MESSAGE_OPEN_GAME + ":" + level_id);
	}

	void onOthers()
	{
		Close(MESSAGE_OTHER_APPS);
	}
}
