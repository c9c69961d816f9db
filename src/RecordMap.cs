/*
 * Serializable map record: id, name, visual and its array of arenas.
 */
using UnityEngine;
using System;


[Serializable]
public class RecordMap {
	public string id;
	public string name;
	public string visual;
	public RecordArena[] arenas;
}
