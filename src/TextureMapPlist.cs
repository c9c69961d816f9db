/*
 * Reads an atlas plist from Resources and maps each picture name to its frame rectangle and source
 * size. init walks the frames dict as key/value pairs, getValue finds the value node after a key,
 * and numbers turns brace-wrapped strings into floats. getItem returns null for an unknown name or
 * when no atlas asset was found.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// An atlas description: the plist (frames dict of frame rects by picture name) at Resources "atlas/&lt;name&gt;".
/// </summary>
public class TextureMapPlist {
	string plistFileName;
	Dictionary<string, TextureMapItem> items = new Dictionary<string, TextureMapItem>();

	public void init(string name) {
		plistFileName = name;
		TextAsset asset = Resources.Load("atlas/" + name) as TextAsset;
		if (asset == null) {
			Debug.LogWarning("TextureMapPlist: no atlas " + name);
			return;
		}
		XmlDocument doc = new XmlDocument();
		// Keeps the loader from fetching the DOCTYPE named in the plist.
		doc.XmlResolver = null;
		doc.LoadXml(asset.text);
		XmlNode frames = getValue(doc.DocumentElement.SelectSingleNode("dict"), "frames");
		// Steps two nodes at a time: a key naming the picture, then its dict.
		for (XmlNode k = frames.FirstChild; k != null; k = k.NextSibling.NextSibling) {
			TextureMapItem item = new TextureMapItem();
			float[] f = numbers(getValue(k.NextSibling, "frame").InnerText);
			item.frame = new Rect(f[0], f[1], f[2], f[3]);
			float[] src = numbers(getValue(k.NextSibling, "sourceSize").InnerText);
			item.spriteSize = new Vector2(src[0], src[1]);
			items[k.InnerText] = item;
		}
	}

	public string getPlistFileName() {
		return plistFileName;
	}

	public TextureMapItem getItem(string name) {
		TextureMapItem item;
		items.TryGetValue(name, out item);
		return item;
	}

	// The node after <key>name</key> in a plist dict.
	static XmlNode getValue(XmlNode dict, string key) {
		foreach (XmlNode n in dict.ChildNodes) {
			if (n.Name == "key" && n.InnerText == key) { return n.NextSibling; }
		}
		return null;
	}

	// "{{1,2},{3,4}}" gives 1, 2, 3, 4.
	static float[] numbers(string s) {
		string[] p = s.Replace("{", "").Replace("}", "").Split(',');
		float[] r = new float[p.Length];
		// InvariantCulture keeps '.' as the decimal mark whatever the device locale.
		for (int i = 0; i < p.Length; i++) { r[i] = float.Parse(p[i], System.Globalization.CultureInfo.InvariantCulture); }
		return r;
	}
}
