using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The maker's other apps: the list (a RecordApps XML) and each app's icon, downloaded once and
/// kept until ClearApps.
/// </summary>
public class OtherApps {

	const string urlPrefix = "http://www.garden-data.example/data-apps/";
	const string fileName = "apps.xml";

	static RecordApps apps = null;
	static Texture[] icons = null;

	/// <summary>
	/// onLoaded gets the list and an icon per app (null where an app has none or it failed); nothing is called
	/// when the list fails to load.
	/// </summary>
	public static void GetApps(Action<RecordApps, Texture[]> onLoaded) {
		if (apps != null)
			onLoaded(apps, icons);
		else
			ObjBase.ROOT.GetComponent<Root>().StartCoroutine(load(onLoaded));
	}

	public static void ClearApps() {
		apps = null;
		icons = null;
	}

	static IEnumerator load(Action<RecordApps, Texture[]> onLoaded) {
		WWW www = new WWW(urlPrefix + fileName);
		yield return www;
		if (www.error != null) {
			Debug.Log("APPS load error: " + www.error);
			yield break;
		}
		RecordApps loaded = (RecordApps)new XmlSerializer(typeof(RecordApps)).Deserialize(new StringReader(www.text));
		Texture[] textures = new Texture[loaded.apps.Length];
		for (int i = 0; i < loaded.apps.Length; i++) {
			if (loaded.apps[i].icon == null)
				continue;
			WWW icon = new WWW(loaded.apps[i].icon);
			yield return icon;
			if (icon.error == null)
				textures[i] = icon.texture;
		}
		apps = loaded;
		icons = textures;
		onLoaded(apps, icons);
	}
}
