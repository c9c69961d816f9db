using UnityEngine;

/// <summary>
/// Text of a "txt" object: glyph sprites laid out by FONT under this object, redrawn on demand.
/// </summary>
public class ObjectText : MonoBehaviour {
	public string text = "";
	public int size = 40;
	public FONT.FontType fontType = FONT.FontType.BASE;
	public FONT.Align align = FONT.Align.CENTER;
	public FONT.VAlign valign = FONT.VAlign.MIDDLE;

	StringLocalized textLoc;
	GameObject textObj;

	void Start() {
		if (textObj == null) { redraw(); }
	}

	/// <summary>
	/// Keeps the localized string; each redraw shows it in the current PUBLIC.language.
	/// </summary>
	public void setText(StringLocalized str) {
		textLoc = str;
	}

	/// <summary>
	/// One text for every language.
	/// </summary>
	public void setTextAll(string str) {
		textLoc = null;
		text = str;
	}

	/// <summary>
	/// Replaces the previous glyphs with new ones built by FONT.getText.
	/// </summary>
	public void redraw() {
		if (textLoc != null) { text = textLoc.getString(); }
		if (textObj != null) {
			textObj.transform.parent = null;
			Destroy(textObj);
		}
		textObj = FONT.getText(size, fontType, align, valign, text != null ? text : "");
		textObj.transform.parent = transform;
		textObj.transform.localPosition = Vector3.zero;
		textObj.transform.localRotation = Quaternion.identity;
		textObj.transform.localScale = Vector3.one * size / FONT.SIZE_BASE;
	}
}
