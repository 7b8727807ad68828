/*
 * Draws the span between two values, A and B, as a bar. The rect's starting width stands for the
 * whole min..max range, and each setter clamps its value, then moves and resizes the rect to run
 * from the smaller value to the larger one.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class DualSliderHelper : MonoBehaviour {

	public float min = 0f;
	public float max = 1f;

	public float m_A;
	public float m_B = 1f;

	private UnityEngine.UI.Image image;
	private RectTransform rect;
	private float initWidth;
	private float initPosX;
	private float ratio;

	void Start () {
		rect = GetComponent<RectTransform>();
		image = GetComponent<UnityEngine.UI.Image>();

		initPosX = rect.anchoredPosition.x;

		initWidth = rect.sizeDelta.x;
		min = min < 0? 0f: min;
		// Example: a width of 200 over a range of 0 to 1 gives a ratio of 200; A 0.25 and B 0.75
		// then place the bar at initPosX plus 50 with a width of 100.
		ratio = initWidth / Mathf.Abs (max - min);

		CalcNewSizeAndPos ();
	}

	public void SetA(float newA){
		m_A = Mathf.Clamp (newA, min, max);
		CalcNewSizeAndPos ();
	}

	public void SetB(float newB){
		m_B = Mathf.Clamp (newB, min, max);
		CalcNewSizeAndPos ();
	}

	void CalcNewSizeAndPos() {
		Vector2 pos = rect.anchoredPosition;
		Vector2 size = rect.sizeDelta;

		float diff = Mathf.Abs (m_B - m_A);
		float minVal = Mathf.Min (m_A, m_B);

		pos.x = (minVal - min) * ratio + initPosX;
		size.x = diff * ratio;

		rect.anchoredPosition = pos;
		rect.sizeDelta = size;
	}
}
