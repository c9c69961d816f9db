using UnityEngine;

/// <summary>
/// A number drawn as one "interface" atlas sprite a digit (prefix + digit), left to right.
/// </summary>
public class SpriteNumber2D : MonoBehaviour {
	string prefixName = "num-";

	public void setPrefixName(string prefix) {
		prefixName = prefix;
	}

	/// <summary>
	/// Replaces the digits shown with those of n.
	/// </summary>
	public void setValue(int n) {
		for (int i = transform.childCount - 1; i >= 0; i--) {
			GameObject old = transform.GetChild(i).gameObject;
			old.transform.parent = null;
			Destroy(old);
		}
		string digits = n.ToString();
		float x = 0;
		for (int i = 0; i < digits.Length; i++) {
			GameObject g = ResourceManager.createSprite("interface", prefixName + digits[i]);
			float w = g.GetComponent<SpriteTextureMap2D>().getSize().x;
			g.transform.parent = transform;
			g.transform.localPosition = new Vector3(x + w / 2f, 0, 0);
			x += w;
		}
	}
}
