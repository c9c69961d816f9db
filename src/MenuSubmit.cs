/*
 * A yes/no confirmation dialog. The Init overloads chain down to the two-action Init, optionally
 * setting the title and a cost first, and each button stores its action in onKillAction before
 * closing.
 */
using UnityEngine;

public class MenuSubmit : Menu {

	protected System.Action actionSubmit;
	protected System.Action actionDecline;
	
	protected override void init()
	{
		attachTapAction (gameObject, "button-yes", onYes);
		attachTapAction (gameObject, "button-no", onNo);
	}
	
	/// <summary>
	/// Virtual, unlike onNo, so a subclass may replace what yes does.
	/// </summary>
	protected virtual void onYes()
	{
		onKillAction = actionSubmit;
		Close();		
	}

	protected void onNo()
	{
		// actionDecline is null if Init was never called or was given null.
		onKillAction = actionDecline;	
		Close();
	}

	public void Init(StringLocalized strTitle, 
	                 System.Action actionSubmit,
	                 System.Action actionDecline)
	{
		Init (strTitle, null, actionSubmit, actionDecline);
	}

	public void Init(StringLocalized strTitle, Money cost,
	                 System.Action actionSubmit,
	                 System.Action actionDecline)
	{
		ObjectText objText = findWithNameDeep ("txt-title").GetComponent<ObjectText> ();
		objText.setText (strTitle);
		objText.redraw ();
		
		// The cost text is written only when a cost is passed, and only its ingame amount is
		// shown.
		if (cost != null) {
			ObjectText objCost = findWithNameDeep ("txt-cost").GetComponent<ObjectText> ();
			objCost.setTextAll (cost.ingame.ToString());
			objCost.redraw ();
		}
		
		Init (actionSubmit, actionDecline);
	}

	public void Init (System.Action actionSubmit,
	                  System.Action actionDecline)
	{
		this.actionSubmit = actionSubmit;
		this.actionDecline = actionDecline;		
	}

}
