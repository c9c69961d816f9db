/// <summary>
/// The languages the texts carry.
/// </summary>
public enum Language {
	Russian,
	English
}
