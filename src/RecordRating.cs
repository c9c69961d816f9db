/*
 * Rating entry with a visual, localized name, achievement id, and score, star and scene counts.
 */
using UnityEngine;

public class RecordRating {

	public string visual;
	public StringLocalized	name;

	public string achievementId;
	public int score;
	public int stars;
	public int scenes;

	public RecordRating() {

	}

	/// <summary>
	/// sizeSuffix is always empty, so this returns visual unchanged.
	/// </summary>
	public string GetSkin() {
		string sizeSuffix = string.Empty;
		return visual + sizeSuffix;
	}

	public override string ToString() {
		return "RecordRating[ visual=" + visual + ", name=" + name.getString() + ", scenes=" + scenes.ToString() + ", stars=" + stars.ToString() + ", scores=" + score.ToString();
	}
}
