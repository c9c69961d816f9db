using UnityEngine;

public class ObjectDestroyOnOS : ObjBase {
	public bool oniOS;
	public bool onAndroid;

	/// <summary>
	/// Only onAndroid is checked; it deletes the object whatever the platform.
	/// </summary>
	void Start () {
		if (onAndroid) {
			Delete();
		}
	}
}
