using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the number shown on this Text up or down to a new value over a short time.
/// </summary>
public class ShowCountCycle : MonoBehaviour {

	private const float DURATION = 0.5f;

	private Text text;
	private int from, to;
	private float elapsed = DURATION;

	public void GetNext(int value) {
		text = GetComponent<Text>();
		int.TryParse(text.text, out from);
		to = value;
		elapsed = 0;
	}

	void Update() {
		if (elapsed >= DURATION) return;
		elapsed = Mathf.Min(elapsed + Time.deltaTime, DURATION);
		text.text = (from + (int)((to - from) * (elapsed / DURATION))).ToString();
	}
}
