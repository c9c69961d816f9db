// Stand-in for the iTween tweening library: only the calls the game makes (MoveTo, ScaleTo, FadeTo, Stop, Hash).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween, a component on its target run by the frames; the static methods start and stop them.
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInQuint, easeInExpo, easeOutExpo }

	enum Kind { Move, Scale, Fade }

	Kind kind;
	Hashtable args;
	bool started, done;
	float time, elapsed;
	EaseType ease;
	bool local;
	Vector3 from, to;
	Renderer[] renderers;
	float[] alphaFrom;
	float alphaTo;

	/// <summary>
	/// Pairs of key and value into a table.
	/// </summary>
	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args); }

	public static void Stop(GameObject target) { Stop(target, false); }

	/// <summary>
	/// Removes the running tweens without completing them (no oncomplete).
	/// </summary>
	public static void Stop(GameObject target, bool includeChildren) {
		iTween[] tweens = includeChildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>();
		foreach (iTween t in tweens)
			t.Halt();
	}

	// A new tween replaces a running one of the same kind on the same target.
	static void Launch(GameObject target, Kind kind, Hashtable args) {
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind)
				old.Halt();
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
	}

	void Halt() {
		if (!done) {
			done = true;
			Destroy(this);
		}
	}

	// Start values are read on the tween's first frame, as the target stands then.
	void Begin() {
		started = true;
		time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		object e = args["easetype"];
		ease = e == null ? EaseType.easeOutExpo : e is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)e) : (EaseType)e;
		local = args["islocal"] is bool && (bool)args["islocal"];
		if (kind == Kind.Move) {
			from = local ? transform.localPosition : transform.position;
			to = (Vector3)args["position"];
		} else if (kind == Kind.Scale) {
			from = transform.localScale;
			to = (Vector3)args["scale"];
		} else {
			renderers = GetComponentsInChildren<Renderer>();
			alphaFrom = new float[renderers.Length];
			for (int i = 0; i < renderers.Length; i++)
				alphaFrom[i] = renderers[i].material != null ? renderers[i].material.color.a : 0f;
			alphaTo = Convert.ToSingle(args["alpha"]);
		}
	}

	void Update() {
		if (done)
			return;
		if (!started)
			Begin();
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(t >= 1f ? 1f : Ease(ease, t));
		if (t >= 1f)
			Complete();
	}

	void Apply(float e) {
		if (kind == Kind.Move) {
			Vector3 p = from + (to - from) * e;
			if (local)
				transform.localPosition = p;
			else
				transform.position = p;
		} else if (kind == Kind.Scale) {
			transform.localScale = from + (to - from) * e;
		} else {
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers[i] == null || renderers[i].material == null)
					continue;
				Color c = renderers[i].material.color;
				c.a = alphaFrom[i] + (alphaTo - alphaFrom[i]) * e;
				renderers[i].material.color = c;
			}
		}
	}

	// The tween is gone before oncomplete runs, so the callback may start the next one.
	void Complete() {
		Halt();
		string method = args["oncomplete"] as string;
		if (method == null)
			return;
		GameObject target = args.Contains("oncompletetarget") ? args["oncompletetarget"] as GameObject : gameObject;
		if (target != null)
			target.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType type, float t) {
		switch (type) {
		case EaseType.easeInQuint: return t * t * t * t * t;
		case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * t);
		default: return t;
		}
	}
}
