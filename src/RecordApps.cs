using UnityEngine;
using System;

/// <summary>
/// The other-apps list as the data server sends it.
/// </summary>
[Serializable]
public class RecordApps {
	public RecordAppsData[] apps;
}
