/*
 * Serializable weapon record: an id, a Match3Item.Type and a count, printed by ToString as
 * {id=..., type=..., count=...}.
 */
using UnityEngine;
using System;

[Serializable]
public class RecordWeapon {
	
	public string				 id;
	public Match3Item.Type type;
	public int					 count;


	public override string ToString() {
		return "{id=" + id + ", type=" + type.ToString() + ", count=" + count + "}";
	}
}
