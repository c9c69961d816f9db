using UnityEngine;

/// <summary>
/// A progress ring: fill is count/max (0..1) and the child ObjectText shows the given text.
/// </summary>
public class ProgressBarCircle : MonoBehaviour {
	public float fill;
	int countMax = 1;

	public void Init(int max, int value, string text) {
		countMax = max;
		SetCount(value, text);
	}

	public void SetCount(int value, string text) {
		fill = Mathf.Clamp01((float)value / countMax);
		ObjectText txt = GetComponentInChildren<ObjectText>();
		if (txt != null) {
			txt.setTextAll(text);
			txt.redraw();
		}
	}
}
