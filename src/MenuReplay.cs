/*
 * Shows a star rating with replay and next buttons after a level. Init stores the two callbacks,
 * marks the stars and lays out the buttons, and each button puts its callback in onKillAction
 * before closing the menu.
 */
using UnityEngine;

public class MenuReplay : Menu {
		
	System.Action actionReplay;
	System.Action actionNext;	
	GameObject buttonReplay;
	GameObject buttonNext;

	protected override void init()
	{
		Debug.Log (name);
	}
	
	public void Init(int stars, System.Action actionReplay, System.Action actionNext)
	{
		this.actionReplay = actionReplay;
		this.actionNext = actionNext;
		setStars (stars);
		setButtons ();
	}

	void setButtons ()
	{	
		if (buttonReplay == null) {
			buttonReplay = findWithNameDeep("button-replay");
		}
		if (buttonNext == null) {
			buttonNext = findWithNameDeep("button-next");
		}
		
		// With no replay action, the replay button is hidden and next moves to x = 0, since adding
		// x times left subtracts x (1.5 becomes 0). Otherwise next takes the replay button's
		// position mirrored in x, so -1.5 becomes 1.5.
		if (actionReplay == null) {
			buttonReplay.SetActive(false);
			buttonNext.transform.position += buttonNext.transform.position.x * Vector3.left;
		} else {
			buttonReplay.SetActive(true);
			
			var pos = buttonReplay.transform.position;
			pos.x = -pos.x;
			buttonNext.transform.position = pos;
		}
	}
	
	void setStars(int stars)
	{
		for(int i=0;i<3;i++)
		{
			GameObject star = this.findWithNameDeep("star-"+(i+1));
			if(star!=null)
			{
				SpriteTextureMap2D starSprite = star.GetComponent<SpriteTextureMap2D> ();
				if(starSprite != null)
				{
					var pictName = "star-full.png";
					// Star i+1 is empty once it exceeds the count: stars = 2 gives full, full,
					// empty.
					if(i+1 > stars)
					{
						pictName = "star-empty.png";
					}
					starSprite.setPictureName(pictName);
				}					
			}
		}			
	}	

	protected override void onReplay ()
	{												
		// A null action leaves onKillAction as it was, and Close still runs.
		if(actionReplay != null)
		{
			onKillAction = actionReplay;
		}
		Close();
	}

	protected override void onNext ()
	{
		if(actionNext != null)
		{
			onKillAction = actionNext;
		}
		Close();
	}
}
