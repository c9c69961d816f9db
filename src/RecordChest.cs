using UnityEngine;
using System;

/// <summary>
/// Chest or home content: money and/or a hero.
/// </summary>
[Serializable]
public class RecordChest {

	public enum Type {
		TINY,
		COOPER,
		SILVER,
		GOLDEN,
		EZHIK,
		NUSHA,
		KROSH
	}

	public Type				type;
	public Money			money;
	public Match3Item.Type	personType = Match3Item.Type.NONE;

	public override string ToString() {
		return "{type=" + type + ", money=" + (money != null ? money.ToString() : "null") + ", person=" + personType + "}";
	}
}
