/*
 * Offers a rewarded video and turns its outcome into a chest. OnOk starts the video and hides the
 * button, OnShowComplete builds a chest display when the video reports back, and tapping that
 * display adds the chest to the account, saves it and closes the menu. Analytics events mark the
 * proposal, the show, and a completion or a miss.
 */
using UnityEngine;

public class MenuRewardedVideo : Menu {

	public GameObject buttonOk;
	public GameObject chestContentProto;
	public GameObject txtInstruction;
	public AudioClip openChestAudio;

	RecordChest chest;

	protected override void init ()
	{
		Menu.attachTapAction (buttonOk, OnOk);
		FLURRY.sendEvent ("AD.Propose", AD.GetCurrAdNet().ToString());
	}

	void OnOk()
	{
		chest = null;		
		AD.ShowRewardedVideo (OnShowComplete);		
		buttonOk.SetActive (false);
		FLURRY.sendEvent ("AD.Show", AD.GetCurrAdNet().ToString());
	}

	void OnShowComplete(float amount)
	{		
		string strChest = chest!=null ? chest.ToString() : "NULL";
		Debug.Log ("------ OnShowComplete amount=" + amount + " has chest="+strChest);
		// The null check lets only the first completion callback build a chest until onGet clears
		// it.
		if (chest == null) {
			// A missed video (amount 0 or less) still yields a chest, of type TINY, while a
			// positive amount picks a random type first.
			RecordChest.Type type = RecordChest.Type.TINY;
			if(amount > 0)
			{
				type = BALLANCE.GetRandomChest();
			}
			chest = BALLANCE.GetRandomChest(type);
			
			GameObject contentObject = Instantiate (chestContentProto);
			contentObject.transform.SetParent (transform);
			// Vector3.back places the content one unit toward negative z, relative to this menu.
			contentObject.transform.localPosition = Vector3.back * 1;
			
			ChestContent chestContent = contentObject.GetComponent<ChestContent> ();
			chestContent.Init (chest);			
			attachTapAction (contentObject, onGet);
			
			if(txtInstruction!=null)
			{
				txtInstruction.SetActive(false);
			}
			
			if(amount>0)
			{
				FLURRY.sendEvent ("AD.Complete", AD.GetCurrAdNet().ToString());
			}
			else
			{
				FLURRY.sendEvent ("AD.Missed", AD.GetCurrAdNet().ToString());
			}	
		}		
	}

	void onGet()
	{		
		// The chest is saved to the account right away, before the sound and the close.
		ACCOUNT.AddChest(chest);
		ACCOUNT.Save ();
		chest = null;
		
		SoundManager.MANAGER.playAudio (openChestAudio);
		
		Close ();
	}

}
