/*
 * Builds a goal bar under this object and keeps it counting down. Init picks the goal types whose
 * target is above zero, gives each an icon (from the level's protos or
 * ObjectMatch3Item.GetItemIcon) and a text counter, and lays them out in a centred row. Set then
 * rewrites every counter from the score so far, and GetProgressItem hands out the icon of a type.
 * Init must run before Set, which reads goal.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The goal bar of a level: one icon and counter per goal type, counting down what is left.
/// </summary>
public class ProgressMatch3 : ObjBase {

	const float STEP = 90f;

	Match3Score goal;
	Dictionary<Match3Item.Type, GameObject> icons = new Dictionary<Match3Item.Type, GameObject>();
	Dictionary<Match3Item.Type, ObjectText> counters = new Dictionary<Match3Item.Type, ObjectText>();

	/// <summary>
	/// The icon of each goal type comes from the level's protos, or from Resources when none has it.
	/// </summary>
	public void Init(GameObject[] protos, Match3Score goal) {
		this.goal = goal;
		List<Match3Item.Type> types = new List<Match3Item.Type>();
		foreach (Match3Item.Type t in goal.GetScore().Keys)
			if (goal.GetScore(t) > 0)
				types.Add(t);
		for (int n = 0; n < types.Count; n++) {
			Match3Item.Type type = types[n];
			GameObject proto = null;
			foreach (GameObject p in protos) {
				ObjectMatch3Item om3 = p != null ? p.GetComponent<ObjectMatch3Item>() : null;
				if (om3 != null && om3.type == type) {
					proto = p;
					break;
				}
			}
			if (proto == null)
				proto = ObjectMatch3Item.GetItemIcon(type);
			// Centres the row on the object: with three types n gives -90, 0 and 90; with two, -45
			// and 45.
			Vector3 place = Vector3.right * STEP * (n - (types.Count - 1) * 0.5f);
			if (proto != null) {
				GameObject icon = Instantiate(proto);
				icon.name = proto.name;
				icon.transform.parent = transform;
				icon.transform.localPosition = place;
				icon.transform.localScale = Vector3.one * 0.6f;
				icon.SetActive(true);
				// Turned off so a raycast under the finger cannot hit the icon.
				Collider col = icon.GetComponent<Collider>();
				if (col != null)
					col.enabled = false;
				icons[type] = icon;
			}
			GameObject txt = new GameObject("txt");
			txt.transform.parent = transform;
			txt.transform.localPosition = place + new Vector3(25f, -25f, -1f);
			counters[type] = txt.AddComponent<ObjectText>();
		}
		Set(new Match3Score());
	}

	public void Set(Match3Score score) {
		foreach (Match3Item.Type type in counters.Keys) {
			// Remaining count, never below zero: goal 10 and score 12 show 0.
			int left = Mathf.Max(goal.GetScore(type) - score.GetScore(type), 0);
			counters[type].setTextAll(left.ToString());
			counters[type].redraw();
		}
	}

	public GameObject GetProgressItem(Match3Item.Type type) {
		GameObject icon;
		if (icons.TryGetValue(type, out icon))
			return icon;
		return null;
	}
}
