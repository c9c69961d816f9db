using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Text;

/// <summary>
/// Shared helpers: the language shown, the darkness fade, scenes, menus and text wrapping.
/// </summary>
public class PUBLIC {

	public static Language language = Language.Russian;

	/// <summary>
	/// Full-screen fade in front of its own camera; both live under ROOT.
	/// </summary>
	public static GameObject DARKNESS = null;

	const float DARKNESS_TIME = 0.5f;
	static float darknessAlpha = 1;
	static Coroutine fading = null;

	public static void createDarkness() {
		GameObject cam = new GameObject("CAMERA");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Camera2D>();
		cam.transform.parent = ObjBase.ROOT.transform;
		cam.transform.position = new Vector3(0, 0, -100);

		DARKNESS = new GameObject("DARKNESS");
		DARKNESS.AddComponent<MeshRenderer>().sharedMaterial = ResourceManager.getMaterial("darkness");
		DARKNESS.transform.parent = cam.transform;
		DARKNESS.transform.localPosition = Vector3.forward;
		darknessAlpha = 1;
		fading = null;
	}

	/// <summary>
	/// Fades the darkness away, then runs action.
	/// </summary>
	public static void downDarkness(System.Action action) {
		fadeDarkness(0, action);
	}

	/// <summary>
	/// Covers the screen with the darkness, then runs action.
	/// </summary>
	public static void riseDarkness(System.Action action) {
		fadeDarkness(1, action);
	}

	static void fadeDarkness(float to, System.Action action) {
		MonoBehaviour runner = ObjBase.ROOT.GetComponent<Root>();
		if (fading != null) {
			runner.StopCoroutine(fading);
		}
		fading = runner.StartCoroutine(fade(to, action));
	}

	static IEnumerator fade(float to, System.Action action) {
		DARKNESS.SetActive(true);
		float from = darknessAlpha;
		for (float t = 0; t < DARKNESS_TIME; t += Time.deltaTime) {
			darknessAlpha = Mathf.Lerp(from, to, t / DARKNESS_TIME);
			ObjBase.SetAlpha(DARKNESS, darknessAlpha);
			yield return null;
		}
		darknessAlpha = to;
		ObjBase.SetAlpha(DARKNESS, to);
		DARKNESS.SetActive(to > 0);
		fading = null;
		if (action != null) {
			action();
		}
	}

	public static void StartScene(string name) {
		SceneManager.LoadScene(name);
	}

	public static GameObject OpenMenu(string name) {
		return OpenMenu(name, 0);
	}

	/// <summary>
	/// The menu view from Resources, before the camera at the view's own depth moved by dz.
	/// </summary>
	public static GameObject OpenMenu(string name, float dz) {
		GameObject proto = Resources.Load(name) as GameObject;
		Vector3 pos = proto.transform.position + Vector3.forward * dz;
		if (Camera.main != null) {
			pos.x += Camera.main.transform.position.x;
			pos.y += Camera.main.transform.position.y;
		}
		GameObject menu = (GameObject)Object.Instantiate(proto, pos, proto.transform.rotation);
		menu.name = name;
		return menu;
	}

	/// <summary>
	/// Wraps the text at spaces into lines of at most width characters (a longer word keeps its own line).
	/// </summary>
	public static string formatString(string text, int width) {
		if (text == null) {
			return null;
		}
		StringBuilder sb = new StringBuilder();
		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			if (i > 0) {
				sb.Append('\n');
			}
			int len = 0;
			foreach (string word in lines[i].Split(' ')) {
				if (word.Length == 0) {
					continue;
				}
				if (len > 0 && len + 1 + word.Length > width) {
					sb.Append('\n');
					len = 0;
				} else if (len > 0) {
					sb.Append(' ');
					len++;
				}
				sb.Append(word);
				len += word.Length;
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// Wraps every language of the string in place.
	/// </summary>
	public static void FormatString(StringLocalized str, int width) {
		if (str != null) {
			str.ru = formatString(str.ru, width);
			str.en = formatString(str.en, width);
		}
	}

	/// <summary>
	/// Orders objects by the number in their names (heart-1, heart-2 ...); those without one go last.
	/// </summary>
	public static GameObject[] SortByIndex(GameObject[] objs) {
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(objs, o => nameIndex(o.name)));
	}

	static int nameIndex(string name) {
		string digits = "";
		foreach (char c in name) {
			if (char.IsDigit(c)) {
				digits += c;
			}
		}
		return digits.Length > 0 ? int.Parse(digits) : int.MaxValue;
	}

	public static Vector2 getSpriteSize(GameObject obj) {
		SpriteTextureMap2D spr = obj.GetComponent<SpriteTextureMap2D>();
		return spr != null ? spr.getSize() : Vector2.zero;
	}

	/// <summary>
	/// The full version: every level is back.
	/// </summary>
	public static void switchToFull() {
		LEVELS.RestoreLevels();
	}
}
