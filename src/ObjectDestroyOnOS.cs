using UnityEngine;

public class ObjectDestroyOnOS : ObjBase {
	public bool oniOS;
	public bool onAndroid;

	/// <summary>
	/// Deletes the object on the platforms it is marked for.
	/// </summary>
	void Start () {
		if ((onAndroid && Application.platform == RuntimePlatform.Android) || (oniOS && Application.platform == RuntimePlatform.IPhonePlayer)) {
			Delete();
		}
	}
}
