/*
 * End screen built on Game. Init wires the restart, others and close buttons, and Go also plays
 * the start sound. Each button sets a kill message and closes the scene, and Escape acts as the
 * close button.
 */
using UnityEngine;

public class GameEnd : Game 
{
	public string messageToReplay = null;
	
	protected override void Init()
	{
		Menu.attachTapAction(gameObject, "button-restart", onRestart);
		Menu.attachTapAction(gameObject, "button-others", onOthers);
		Menu.attachTapAction(gameObject, "button-close", onMenu);
	}
	
	public override void Go()
	{
		base.Go();
		
		SoundStartPlay();
	}

	void openStore()
	{
		Application.OpenURL(ACCOUNT.GetStoreURL());
	}

	void onOthers(){
		onKillMessage = MESSAGE_OTHER_APPS;
		Close();
	}

	void onRestart()
	{
		// Restart sends the scene's replay message, else replays the level played last.
		onKillMessage = messageToReplay != null ? messageToReplay : MESSAGE_RESTART_GAME;
		Close();
	}
	
	void onMenu()
	{
		onKillMessage = MESSAGE_MAIN_MENU;
		Close();
	}

	protected override void onAndroidEscape()
	{
		onMenu();
	}
}
