/*
 * Flags this object when a message equal to messageToDestroy arrives. Update then deletes it once
 * any AudioSource has stopped playing.
 */
using UnityEngine;

public class ObjectDestroyOnMessage : ObjBase  {
	public string messageToDestroy;
	bool killThis = false;
	
	void Update () {
		if (killThis) {
			if (GetComponent<AudioSource>() == null || !GetComponent<AudioSource>().isPlaying) {
				Delete(gameObject);
			}
		}
	}
	
	override protected void CatchMessage (string message) {
		if (message != null && message.Length > 0 && message == messageToDestroy) {	
			killThis = true;
		}
	}
}
