/*
 * Shows the description panel for one match-3 item type. Init stores the type, and Redraw sets a
 * localized title and text keyed by the type name, swaps the pic placeholder for an instance of
 * the type's skin prototype, adds an optional scheme prefab, and schedules the about voice clip.
 */
using UnityEngine;
using System.Collections;

public class MenuWeaponAbout : Menu {

	Match3Item.Type weaponType;
	public int txtWitdth = 30;
	
	public GameObject schemePlace;
	public GameObject buttonChest;
	
	protected override void init()
	{		
	}

	public void Init(Match3Item.Type weaponType)
	{
		this.weaponType = weaponType;
		Redraw ();
	}

	IEnumerator OutTextAudio(float dt)
	{		
		yield return new WaitForSeconds (dt);
		string skin = ObjectMatch3Item.GetSkin (weaponType);
		AudioClip clip = Resources.Load ("sounds/"+skin+"-about") as AudioClip;
		playAudio (clip);
	}
	
	void Redraw()
	{
		// The clip sounds/<skin>-about plays one second later through the coroutine, and
		// Resources.Load returns null when no such clip exists.
		StartCoroutine (OutTextAudio (1));
		StringLocalized title = RecordLocalization.getStringLoc (weaponType.ToString ());
		// The lookup keys are the type name and the type name plus -about.
		StringLocalized about = RecordLocalization.getStringLoc (weaponType.ToString () + "-about");
		PUBLIC.FormatString (about, txtWitdth);
		
		var txtTitleComp = this.findWithNameDeep ("txt-title").GetComponent<ObjectText> ();
		txtTitleComp.setText (title);
		txtTitleComp.redraw ();
		
		var txtAboutComp = this.findWithNameDeep ("txt-about").GetComponent<ObjectText> ();
		txtAboutComp.setText (about);
		txtAboutComp.redraw ();
		
		var picObj = findWithNameDeep("pic");
		string skin = ObjectMatch3Item.GetSkin (weaponType);
				
		GameObject proto = Match3Item.GetSkinProto (weaponType);
		
		if (proto != null) {
			// The instance takes the placeholder's world position and rotation, its parent, its
			// local scale and its name. A later lookup of pic therefore finds the copy in place of
			// the deleted placeholder.
			proto = (GameObject)Instantiate (proto, picObj.transform.position, picObj.transform.rotation);
			var scale = picObj.transform.localScale;
			
			proto.transform.parent = picObj.transform.parent;
			proto.name = picObj.name;
			
			proto.transform.localScale = scale;
			
			scale.z = 0.1f;
			ObjBase.Delete(picObj);
			picObj = proto;
			picObj.GetComponent<Collider>().enabled = false;
						
			// The scheme is optional: it is added only when Resources has
			// match3-about/<skin>-scheme, and it goes under schemePlace at its origin with unit
			// scale. It is looked up only when a skin prototype exists.
			var protoScheme = Resources.Load ("match3-about/" + skin+"-scheme") as GameObject;
			if(protoScheme != null)
			{
				var scheme = Instantiate(protoScheme);
				scheme.transform.SetParent(schemePlace.transform);
				scheme.transform.localPosition = Vector3.zero;
				scheme.transform.localScale = Vector3.one;
			}			
		}		
	}
}
