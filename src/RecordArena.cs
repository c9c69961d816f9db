using UnityEngine;
using System;

/// <summary>
/// Arena record of a map; serialized data only.
/// </summary>
[Serializable]
public class RecordArena {
}
