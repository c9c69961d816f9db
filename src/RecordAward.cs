using UnityEngine;
using System;

/// <summary>
/// Award of a won level: money, a hero (NONE for none) and score.
/// </summary>
[Serializable]
public class RecordAward {

	public Money			money;
	public Match3Item.Type	person = Match3Item.Type.NONE;
	public int				score;
}
