/*
 * Shows a paged list of other apps fetched through OtherApps.GetApps. init hides every item slot
 * and requests the list, onLoadComplete filters the result into appsData and iconTextures, and
 * Redraw fills one page of slots starting at currIndex. The left and right buttons move currIndex
 * by a whole page, and tapping a slot opens the googleplay URL of the app it shows. The destroyed
 * flag, set on close, keeps a late load result from touching the UI, while loaded holds paging
 * back until a result has arrived.
 */
using UnityEngine;
using System.Collections;


public class MenuOtherApps : Menu {
	public GameObject[] appsItems;
	public GameObject objLoading;
    /// <summary>
    /// Static, so it is shared by every instance; Go stores Time.time here each time the menu
    /// starts.
    /// </summary>
    public static float lastTimeOpen = 0;

    RecordAppsData[] appsData;
	Texture[] iconTextures;
	int currIndex = 0;
	GameObject buttonLeft;
	GameObject buttonRight;
	bool loaded = false;
	bool destroyed = false;
	string appURL;

	protected override void init()
	{
		buttonLeft = attachTapAction ("button-left", onLeft);
		buttonRight = attachTapAction ("button-right", onRight);
		
		for (int i=0; i<appsItems.Length; i++)
		{
			if(appsItems[i]!=null)
			{
				appsItems[i].SetActive(false);
			}
		}
		// The result may arrive after this menu has closed, and onLoadComplete checks destroyed
		// for that case.
		OtherApps.GetApps (onLoadComplete);
	}

	protected override void Go ()
	{
		lastTimeOpen = Time.time;
	}
	
	GameObject attachTapAction(string buttonName, System.Action action)
	{
		GameObject button = findWithNameDeep (buttonName);
		
		TouchObject touchObj = button.GetComponent<TouchObject> ();
		if (touchObj == null) {
			touchObj = button.AddComponent<TouchObject> ();
		}		
		touchObj.onTapActionExtern = action;		
		
		return button;
	}
	
	void onLoadComplete(RecordApps loadedApps, Texture[] textures)
	{				
		if (destroyed == false) {
			var arrayApps = new System.Collections.ArrayList ();
			var arrayTex = new System.Collections.ArrayList ();
			// Apps with the excluded id or a null googleplay URL are dropped, and each kept app's
			// texture is added in the same step. This keeps appsData[k] and iconTextures[k] paired
			// even though the indexes shift away from the loaded arrays.
			for (int i = 0; i < loadedApps.apps.Length; i++) {
				if (loadedApps.apps [i].app_id != "mobi.fenvanex.ogorod" &&
					getURL (loadedApps.apps [i]) != null) {
					arrayApps.Add (loadedApps.apps [i]);
					arrayTex.Add (textures [i]);
				}
							
			}
			appsData = new RecordAppsData[arrayApps.Count];
			iconTextures = new Texture[arrayTex.Count];
			for (int i=0; i<arrayApps.Count; i++) {
				appsData [i] = (RecordAppsData)arrayApps [i];
				iconTextures [i] = (Texture)arrayTex [i];
			}
			
			objLoading.SetActive (false);
			Redraw ();
		}
		loaded = true;
	}
	
	/// <summary>
	/// Slot i shows app currIndex + i, and slots past the end are hidden: with 3 slots, 7 apps and
	/// currIndex 6, slot 0 shows app 6 and slots 1 and 2 are hidden.
	/// </summary>
	void Redraw()
	{
		checkButtons ();
		for (int i=0; i<appsItems.Length; i++) {
			int index = currIndex + i;
			if(index < appsData.Length)
			{
				appsItems[i].SetActive(true);
				setData(appsItems[i], appsData[index], iconTextures[index]);
			}
			else
			{
				appsItems[i].SetActive(false);
			}
		}
	}
	
	void setData(GameObject obj, RecordAppsData appData, Texture tex)
	{		
		SetText (obj, "txt-name", appData.app_name);
		SetText (obj, "txt-about", PUBLIC.formatString (appData.about, 25));		
		
		var icon = ObjBase.findWithNameDeep (obj, "icon");
		icon.GetComponent<Renderer> ().material.SetTexture ("_MainTex", tex);
		
		// Reusing an existing TouchObject keeps repeated Redraw calls from stacking components on
		// the slot.
		var buttonTouch = obj.GetComponent<TouchObject> ();
		if (buttonTouch == null) {
			buttonTouch = obj.AddComponent<TouchObject> ();
		}			
		buttonTouch.onTapActionExternId = onTapApp;		
	}

	void checkButtons ()
	{
		if (currIndex == 0) {
			buttonLeft.SetActive(false);
		} else {
			buttonLeft.SetActive(true);
		}
				
		// Right is hidden once the current page reaches the last app: with 3 slots and 7 apps,
		// currIndex 6 gives 9 >= 7.
		if (currIndex + appsItems.Length >= appsData.Length) {
			buttonRight.SetActive(false);
		} else {
			buttonRight.SetActive(true);
		}
	}

	string getURL (RecordAppsData appData)
	{
		return appData.googleplay;
	}
		
	/// <summary>
	/// The id passed in is matched against each slot's instance ID, and that slot's offset plus
	/// currIndex picks the app, so the URL follows the page currently shown.
	/// </summary>
	void onTapApp(int id)
	{	
		int slotIndex=-1;		
		appURL = null;
		
		for (int i=0; i<appsItems.Length; i++)
		{
			if(appsItems[i].GetInstanceID()==id)
			{
				slotIndex = i;
			}
		}
				
		if(slotIndex >= 0) {
            appURL = appsData[currIndex + slotIndex].googleplay;
			openURL();
		} 
    }
		
	void openURL()
	{
		Application.OpenURL (appURL);
		appURL = null;		
	}

	void onLeft()
	{		
		// Steps back one page but clamps at zero, and it moves only when at least a full page lies
		// before currIndex.
		if (loaded == true && currIndex >= appsItems.Length) {
			currIndex = Mathf.Max (0, currIndex - appsItems.Length);
			Redraw ();
		}
	}
	
	void onRight()
	{
		// Advances a whole page only if the next page would still start inside appsData.
		if (loaded == true && currIndex + appsItems.Length < appsData.Length) {
			currIndex += appsItems.Length;
			Redraw ();
		}		
	}

	protected override void onClose ()
	{
		base.onClose ();
		// Once destroyed is set, a later onLoadComplete skips all UI updates.
		destroyed = true;		
		OtherApps.ClearApps ();
	}

	protected override void onAndroidEscape ()
	{
		Close ();
	}
	
}
