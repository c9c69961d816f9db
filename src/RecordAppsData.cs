using UnityEngine;
using System;

/// <summary>
/// One entry of the other-apps list.
/// </summary>
[Serializable]
public class RecordAppsData {
	public string app_id;
	public string app_name;
	public string about;
	public string icon;
	public string googleplay;
}
