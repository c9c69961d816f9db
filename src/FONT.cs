/*
 * Builds multi-line text out of one sprite per glyph, all under a single root GameObject. Glyph
 * sizes and advances come from a base atlas, which is cached in static fields. The sprites
 * themselves are drawn from a style atlas, chosen by FontType or by material name. getText lays
 * glyphs out left to right at whole-unit offsets and moves each finished row to honour horizontal
 * alignment. It then shifts every child for vertical alignment and finally scales the root by size
 * over the base size. outText wraps getText and places the result under a parent.
 */
using UnityEngine;
using System.Collections;
using System;

public class FONT : MonoBehaviour 
{
	public enum FontType
	{
		GLOW_BLACK,
		GLOW_WHITE,
		BASE,
		BOLD,
		BROWN,
		ORANGE,
		BLACK,
		BOLD_BROWN
	}

	public enum Align
	{
		CENTER,
		LEFT,
		RIGHT,
	}
	
	public enum VAlign
	{
		MIDDLE,
		TOP,
		BOTTOM,
	}

	/// <summary>
	/// Size the atlas glyphs are drawn at. Text is scaled by size / SIZE_BASE, so size 45 gives
	/// half scale.
	/// </summary>
	public const int 	SIZE_BASE		= 90; 

	public static string GLOW_BLACK		= "font-glow-black";
	public static string GLOW_WHITE		= "font-glow-white";
	public static string BASE			= "font-base";
	public static string BOLD			= "font-bold";
	public static string BOLD_BROWN		= "font-bold-brown";
	public static string BROWN			= "font-base-brown";
	public static string ORANGE			= "font-base-orange";
	public static string BLACK			= "font-base-black";

	/// <summary>
	/// Base atlas and the name it was loaded for, shared by every caller. getText reloads the atlas
	/// only when asked for a different base name.
	/// </summary>
	static TextureMapPlist baseMapList = null;
	static string baseName = null;

	/// <summary>
	/// Code 160 is the no-break space, which is laid out like an ordinary space.
	/// </summary>
	private static char noBreakSpace = Convert.ToChar(160);

	/// <summary>
	/// Any FontType without its own case falls back to the plain base material.
	/// </summary>
	public static string getMatName(FontType fontType)
	{
		string matName = BASE;
		switch (fontType)
		{
			case FontType.BOLD			: matName = BOLD; 			break;
			case FontType.BOLD_BROWN	: matName = BOLD_BROWN; 	break;
			case FontType.BROWN			: matName = BROWN; 			break;
			case FontType.BLACK			: matName = BLACK; 			break;
			case FontType.ORANGE		: matName = ORANGE; 		break;
			case FontType.GLOW_BLACK	: matName = GLOW_BLACK; 	break;
			case FontType.GLOW_WHITE	: matName = GLOW_WHITE;		break;
		}
		return matName;
	}


	/// <summary>
	/// Turns a char code into a zero-padded sprite name. The under-100 branch runs after the
	/// under-1000 one and overwrites it, so 'I' (73) becomes font-0073.png and code 5 becomes
	/// font-005.png. Codes from 1000 up are used unpadded.
	/// </summary>
	public static string getPicName(char fontChar)
	{
		int code = fontChar;
		string s = code.ToString();
		
		if (code < 1000)
		{
			s = "0" + code;
		} 
		if (code < 100)
		{
			s = "00" + code;
		}
		
		string picName = "font-" + s + ".png";
		return picName;
	}
	
	public static Vector2 getSpaceSize(int size)
	{
		return getSpaceSize(size, BASE, SIZE_BASE);
	}

	/// <summary>
	/// The space size is the size of the 'I' sprite in the given atlas, scaled by size / sizeBase.
	/// With the defaults, size 45 gives half of it.
	/// </summary>
	public static Vector2 getSpaceSize(int size, string baseName, int sizeBase)
	{
		TextureMapPlist baseAtlas = ResourceManager.getAtlas(baseName);

		Vector2 baseItemSize = baseAtlas.getItem(getPicName('I')).spriteSize;
		float k = (float)size / sizeBase;
		return baseItemSize * k;
	}

	private static bool isSpace(char c)
	{
		if (c == ' ' || c == noBreakSpace)
		{
			return true;
		}
		
		return false;
	}

	private static bool isEnter(char c)
	{
		// A backslash counts as a line break as well as newline, so a literal backslash is never
		// printed.
		if ((c == '\n') || (c == '\\'))
		{
			return true;
		}
		
		return false;
	}

	public static GameObject getText(int size, FontType fontType, Align align, 
	                                 VAlign valign, string text)
	{
		string fontMatName = getMatName(fontType);
		return getText(size, fontMatName, BASE, align, valign, SIZE_BASE, text);
	}

	public static GameObject getText(int size, string fontMatName, string baseMatName, Align align, 
	                                 VAlign valign, int sizeBase, string text)
	{
		GameObject textObj = new GameObject("text-data");

		// Sprites of the row being laid out. They are kept so the row can be aligned once its
		// width dx is known, at the next break or at the end.
		ArrayList row = new ArrayList();
		int dx = 0;
		int dy = 0;
		int lineHeight = 0;
		
		if (baseMapList == null || baseName != baseMatName) 
		{
			baseMapList = ResourceManager.getAtlas(baseMatName);
			baseName    = baseMatName;
		}
		
		for (int i = 0; i < text.Length; i++)
		{
			// Line height is 1.2 times the height of 'I'. It is computed lazily for each line (an
			// empty one too), and reset after every break.
			if (lineHeight == 0)
			{
				lineHeight = (int)Mathf.Round(baseMapList.getItem(getPicName('I')).spriteSize.y * 1.2f);
			}
			
			if (!isEnter(text[i]))
			{
				char glyphChar = text[i];
				// Spaces take the advance of 'i' but get no sprite below.
				if (isSpace(text[i])) 
				{
					glyphChar = 'i';
				}

				string picName = getPicName(glyphChar);
				if (picName == null)
				{
					Debug.LogWarning("FONT.getText error! char=" + glyphChar + " from text=" + text + " don't exist!");
					picName = getPicName('?');
				}
				
				TextureMapItem item = baseMapList.getItem(picName);
				if (item == null) 
				{
					Debug.LogWarning("FONT.getText error! picName=" + picName + " don't exist in fontMatName=" + fontMatName + "!");
					item = baseMapList.getItem(getPicName('?'));
				}
				
				// The advance is the glyph's texture width plus a gap of sizeBase/15, rounded to
				// whole units. At the default 90 the gap is 6.
				int dxGlyph = (int)Mathf.Round(item.GetTextureSize().x + sizeBase/15f);
				
				if (!isSpace(text[i]))
				{
					GameObject sprite = ResourceManager.createSprite(fontMatName, picName);
					// The sprite is centred in its cell: a glyph 30 wide with a 6 gap at dx 0 sits
					// at x 18. The position is set in world space while textObj is still at the
					// origin with scale one.
					sprite.transform.position = new Vector3(dx + dxGlyph/2f, dy, 0);
					sprite.transform.parent = textObj.transform;
					row.Add(sprite);
				}
				
				dx += dxGlyph;
			}
			else
			{
				shiftRow(row, align, dx);
				row.Clear();
				// Each break lowers the next row by 1.15 line heights, so rows stack downward from
				// y 0 and dy ends negative.
				dy = (int)Mathf.Round(dy - lineHeight * 1.15f);
				dx = 0;
				lineHeight = 0;
			}
		}
		
		// The last row has no trailing break, so it is aligned here.
		shiftRow(row, align, dx);
		row.Clear();
		
		float yv = 0;
		// dy counts only the drops between rows. TOP leaves the first row at y 0, MIDDLE lifts
		// everything by half the drop and BOTTOM by all of it. A single line moves by nothing in
		// any mode.
		switch (valign)
		{
			case VAlign.TOP:
				yv = 0;
				break;
			case VAlign.MIDDLE:
				yv = Mathf.Abs(dy / 2.0f);
				break;
			case VAlign.BOTTOM:
				yv = Mathf.Abs(dy);
				break;
		}
		
		for (int k = 0; k < textObj.transform.childCount; k++)
		{
			Transform child = textObj.transform.GetChild(k);
			child.position += Vector3.up * yv;
		}
		
		// Scaling comes last, so all layout above works in base-size units.
		textObj.transform.localScale = Vector3.one * size / sizeBase;
		return textObj;
	}

	/// <summary>
	/// Moves a finished row left so that x 0 becomes its left edge, centre or right edge. A row 120
	/// wide moves by 0, 60 or 120.
	/// </summary>
	private static void shiftRow(ArrayList row, Align align, int rowWidth)
	{
		float dx = 0;
		switch (align)
		{
		case Align.LEFT:
			dx = 0;
			break;
		case Align.CENTER:
			dx = rowWidth / 2.0f;
			break;
		case Align.RIGHT:
			dx = rowWidth;
			break;
		}
		
		for (int i = 0; i < row.Count; i++)
		{
			GameObject obj = (GameObject)row[i];
			obj.transform.position += new Vector3(-dx, 0, 0);
		}
	}

	public static void outText(float x0, float y0, float z0, Transform parentTrans, int size, FontType fontType, Align align, 
	                           VAlign valign, string text)
	{
		GameObject textObj = getText(size, fontType, align, valign, text);
		// Setting the parent after the position keeps the world position given by x0, y0, z0.
		textObj.transform.position = new Vector3(x0, y0, z0);
		textObj.transform.parent = parentTrans;
	}

}
