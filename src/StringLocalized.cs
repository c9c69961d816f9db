using UnityEngine;
using System;

/// <summary>
/// A text in English and Russian, shown in PUBLIC.language.
/// </summary>
[Serializable]
public class StringLocalized {

	public string key;
	public string en;
	public string ru;

	/// <summary>
	/// A text with no English falls back to its Russian.
	/// </summary>
	public string getString() {
		if (PUBLIC.language == Language.English && en != null)
			return en;
		return ru;
	}
}
