using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Text and sprites as the game joins them: ObjectText with FONT, atlas sprites, the interface's progress.
/// </summary>
public class TextTests {
	static List<string> Glyphs(ObjectText txt) {
		List<string> names = new List<string>();
		Transform data = txt.transform.GetChild(0);
		for (int i = 0; i < data.childCount; i++) {
			names.Add(data.GetChild(i).GetComponent<SpriteTextureMap2D>().getPictureName());
		}
		return names;
	}

	static ObjectText NewText(string s, FONT.Align align, FONT.VAlign valign) {
		ObjectText txt = new GameObject("txt").AddComponent<ObjectText>();
		txt.transform.position = new Vector3(100, 0, 0);
		txt.size = 45;
		txt.align = align;
		txt.valign = valign;
		txt.setTextAll(s);
		txt.redraw();
		return txt;
	}

	// glyph centres in FONT units (size 45 of 90 halves them in the world)
	static void AssertGlyphs(ObjectText txt, float[] xs, float[] ys) {
		Transform data = txt.transform.GetChild(0);
		Assert.Equal(xs.Length, data.childCount);
		for (int i = 0; i < xs.Length; i++) {
			Vector3 p = data.GetChild(i).position;
			Assert.Equal(100 + xs[i] / 2, p.x, 3);
			Assert.Equal(ys[i] / 2, p.y, 3);
		}
	}

	[Fact]
	public void LocalizedTextRedrawsInTheCurrentLanguage() {
		TestWorld.Reset();
		PUBLIC.language = Language.Russian;
		ObjectText txt = new GameObject("txt").AddComponent<ObjectText>();
		txt.setText(new StringLocalized() { key = "no", en = "no", ru = "нет" });
		txt.redraw();
		Assert.Equal(new[] { "font-1085.png", "font-1077.png", "font-1090.png" }, Glyphs(txt));
		PUBLIC.language = Language.English;
		txt.redraw();
		Assert.Equal(new[] { "font-0110.png", "font-0111.png" }, Glyphs(txt));
		Assert.Equal(1, txt.transform.childCount);
	}

	[Fact]
	public void FontLaysOutLinesSpacesAndAlignment() {
		TestWorld.Reset();
		// a and b are 48 wide, the space is 'i' (24), each glyph adds 90/15 = 6; 'I' is 90 high,
		// so the second line is round(round(90 * 1.2) * 1.15) = 124 lower.
		AssertGlyphs(NewText("ab c\nd", FONT.Align.LEFT, FONT.VAlign.TOP),
			new float[] { 27, 81, 165, 27 }, new float[] { 0, 0, 0, -124 });
		AssertGlyphs(NewText("ab c\\d", FONT.Align.RIGHT, FONT.VAlign.BOTTOM),
			new float[] { -165, -111, -27, -27 }, new float[] { 124, 124, 124, 0 });
		AssertGlyphs(NewText("ab c\nd", FONT.Align.CENTER, FONT.VAlign.MIDDLE),
			new float[] { -69, -15, 69, 0 }, new float[] { 62, 62, 62, -62 });
	}

	[Fact]
	public void MissingGlyphAdvancesLikeQuestionMark() {
		TestWorld.Reset();
		// '№' is not in the font atlas: it takes the width of '?' and shows no picture.
		ObjectText txt = NewText("№a", FONT.Align.LEFT, FONT.VAlign.TOP);
		AssertGlyphs(txt, new float[] { 27, 81 }, new float[] { 0, 0 });
		Transform data = txt.transform.GetChild(0);
		Assert.Equal(Vector2.zero, data.GetChild(0).GetComponent<SpriteTextureMap2D>().getSize());
	}

	[Fact]
	public void ResourceManagerMakesSizedAtlasSprites() {
		TestWorld.Reset();
		GameObject star = ResourceManager.createSprite("interface", "star-full");
		Assert.Equal(new Vector2(64, 64), star.GetComponent<SpriteTextureMap2D>().getSize());
		Assert.Equal(new Vector3(32, 32, 0), star.GetComponent<MeshFilter>().mesh.vertices[2]);

		GameObject button = ResourceManager.createButton("interface", "star-empty.png", "MSG-STAR");
		Assert.Equal(new Vector2(64, 64), button.GetComponent<SpriteTextureMap2D>().getSize());
		Assert.Equal("MSG-STAR", button.GetComponent<TouchObject>().onTapMessage);
		Assert.NotNull(button.GetComponent<BoxCollider>());

		// 305: the 3 on top, the 0 one digit (40) to its right, the 5 one more.
		GameObject num = ResourceManager.createNumberSpr(305);
		Transform zero = num.transform.GetChild(0);
		Transform five = zero.GetChild(0);
		Assert.Equal("num-3.png", num.GetComponent<SpriteTextureMap2D>().getPictureName());
		Assert.Equal("num-0.png", zero.GetComponent<SpriteTextureMap2D>().getPictureName());
		Assert.Equal("num-5.png", five.GetComponent<SpriteTextureMap2D>().getPictureName());
		Assert.Equal(40f, zero.position.x - num.transform.position.x, 3);
		Assert.Equal(80f, five.position.x - num.transform.position.x, 3);

		// SpriteNumber2D: one digit sprite each, replaced on a new value.
		SpriteNumber2D number = ResourceManager.createSpriteNumber2D(42, "num-");
		number.setValue(7);
		Assert.Equal(1, number.transform.childCount);
		Assert.Equal("num-7.png", number.transform.GetChild(0).GetComponent<SpriteTextureMap2D>().getPictureName());
	}

	[Fact]
	public void InterfaceShowsProgressCircleAndStars() {
		TestWorld.Reset();
		GameObject go = (GameObject)Object.Instantiate(Resources.Load("INTERFACE"));
		Host.Frame();
		Interface ui = go.GetComponent<Interface>();
		ui.InitStars(10, 20, 40, true);
		ui.SetProgressCircle(40, 0);
		ui.SetStars(0);
		ui.SetProgressCircle(20);
		ui.SetStars(2);

		GameObject circle = ObjBase.findWithNameDeep(go, "PROGRESS-CIRCLE");
		Assert.Equal(0.5f, circle.GetComponent<ProgressBarCircle>().fill);
		Assert.Equal(new[] { "font-0050.png", "font-0048.png" }, Glyphs(ObjBase.findWithNameDeep(circle, "txt").GetComponent<ObjectText>()));
		// The first star at a quarter turn clockwise from the top.
		Vector3 dot1 = ObjBase.findWithNameDeep(go, "star-dot-1").transform.localPosition;
		Assert.Equal(70f, dot1.x, 3);
		Assert.Equal(0f, dot1.y, 3);
		string[] pics = new string[3];
		for (int i = 0; i < 3; i++) {
			pics[i] = ObjBase.findWithNameDeep(go, "star-" + (i + 1)).GetComponent<SpriteTextureMap2D>().getPictureName();
		}
		Assert.Equal(new[] { "star-full.png", "star-full.png", "star-empty.png" }, pics);

		// A star that turns full pulses up to 3 times its scale and back.
		Transform star2 = ObjBase.findWithNameDeep(go, "star-2").transform;
		Host.Run(0.25f);
		Assert.True(star2.localScale.x > 2);
		Host.Run(0.5f);
		Assert.Equal(1f, star2.localScale.x, 3);
	}
}
