using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the scene scripts: the ROOT object, messages to Root, child lookups, alpha, sound, freeze.
/// </summary>
public class ObjBase : MonoBehaviour {

	public static bool mute = false;		// sound effects off

	private static GameObject root = null;

	protected bool frozen = false;

	/// <summary>
	/// The object carrying Root; it lives across scenes.
	/// </summary>
	public static GameObject ROOT {
		get {
			if (root == null) {
				Root r = (Root)Object.FindObjectOfType(typeof(Root));
				root = r != null ? r.gameObject : null;
			}
			return root;
		}
	}

	/// <summary>
	/// Makes the ROOT object when the scene started without it.
	/// </summary>
	public static void initROOT() {
		if (ROOT == null) {
			root = new GameObject("ROOT");
			root.AddComponent<Root>();
		}
	}

	// Messages ------------------------

	/// <summary>
	/// Carries the message to Root.MessageManager; null does nothing.
	/// </summary>
	public new void SendMessage(string message) {
		if (message != null && ROOT != null) {
			ROOT.GetComponent<Root>().MessageManager(message);
		}
	}

	protected virtual void CatchMessage(string message) {
	}

	// Frame ---------------------------

	protected virtual void Update() {
		if (!frozen) {
			Update_This();
		}
	}

	protected virtual void Update_This() {
	}

	public void freeze() {
		frozen = true;
	}

	public void unfreeze() {
		frozen = false;
	}

	// Lookups -------------------------

	public GameObject findWithNameDeep(string name) {
		return findWithNameDeep(gameObject, name);
	}

	/// <summary>
	/// The first object of that name under obj (depth first, inactive ones included).
	/// </summary>
	public static GameObject findWithNameDeep(GameObject obj, string name) {
		foreach (Transform child in obj.transform) {
			if (child.name == name) {
				return child.gameObject;
			}
			GameObject found = findWithNameDeep(child.gameObject, name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	public GameObject[] findWithNameDeepSet(string name) {
		List<GameObject> list = new List<GameObject>();
		foreach (Transform t in GetComponentsInChildren<Transform>(true)) {
			if (t.name == name && t != transform) {
				list.Add(t.gameObject);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// The object itself or the first one under it with the tag; null if none.
	/// </summary>
	public static Transform findSingleWithTag(Transform obj, string tag) {
		if (obj == null) {
			return null;
		}
		foreach (Transform t in obj.GetComponentsInChildren<Transform>(true)) {
			if (t.gameObject.tag == tag) {
				return t;
			}
		}
		return null;
	}

	public GameObject[] GetChilds() {
		return childsOf(gameObject);
	}

	/// <summary>
	/// The children of the child named name (found deep); empty if there is none.
	/// </summary>
	public static GameObject[] GetChilds(GameObject obj, string name) {
		GameObject parent = findWithNameDeep(obj, name);
		return parent != null ? childsOf(parent) : new GameObject[0];
	}

	static GameObject[] childsOf(GameObject obj) {
		List<GameObject> list = new List<GameObject>();
		foreach (Transform child in obj.transform) {
			list.Add(child.gameObject);
		}
		return list.ToArray();
	}

	// Alpha ---------------------------

	public void SetAlpha(float alpha) {
		SetAlpha(gameObject, alpha);
	}

	/// <summary>
	/// Sets the colour alpha of every renderer under obj.
	/// </summary>
	public static void SetAlpha(GameObject obj, float alpha) {
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true)) {
			SpriteRenderer sr = r as SpriteRenderer;
			if (sr != null) {
				Color c = sr.color;
				c.a = alpha;
				sr.color = c;
			} else if (r.material != null) {
				Color c = r.material.color;
				c.a = alpha;
				r.material.color = c;
			}
		}
	}

	// Delete --------------------------

	public void Delete() {
		Destroy(gameObject);
	}

	public static void Delete(GameObject obj) {
		if (obj != null) {
			Destroy(obj);
		}
	}

	// Audio ---------------------------

	public AudioSource GetAudioSource() {
		AudioSource source = GetComponent<AudioSource>();
		if (source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
		return source;
	}

	/// <summary>
	/// Plays the clip on this object's source, replacing what it played.
	/// </summary>
	public void playAudio(AudioClip clip) {
		if (clip != null && !mute) {
			AudioSource source = GetAudioSource();
			source.clip = clip;
			source.Play();
		}
	}

	/// <summary>
	/// Plays the clip over what the source already plays.
	/// </summary>
	public void playAudioClip(AudioClip clip) {
		if (clip != null && !mute) {
			GetAudioSource().PlayOneShot(clip);
		}
	}
}
