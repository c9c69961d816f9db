using UnityEngine;
using System;

/// <summary>
/// Arena record of a map; serialized data only.
/// </summary>
[Serializable]
public class RecordArena {
	public string id;
	public string visual;
}
