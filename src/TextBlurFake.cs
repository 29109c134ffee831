/*
 * Imitates a blur on a UI Text by placing blurCount copies of it in a ring around the original,
 * each offset by blurDistance. The copies fade as the distance shrinks relative to its value at
 * Init. Init must run before Update, either from Awake when initWhenAwake is set or from outside,
 * because SetPosition reads blurTexts. The copies take the text as it is at Init and do not follow
 * later changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBlurFake : MonoBehaviour {
	public bool initWhenAwake;
	public int blurCount = 8;
	public float blurDistance = 50f;
	public float blurAlphaMultiplier = 0.5f;
	public bool renderBlur;

	private Text sourceText;
	private Text[] blurTexts;
	private float lastBlurDistance;
	private float initialBlurDistance;
	private Color blurColor;
	private bool blurActive;

	void Awake(){
		if (initWhenAwake) {
			Init ();
		}
	}

	/// <summary>
	/// lastBlurDistance starts at 0, so the SetPosition call at the end lays out the copies unless
	/// blurDistance is also 0.
	/// </summary>
	public void Init(){
		blurActive = renderBlur;
		sourceText = GetComponent<Text> ();
		initialBlurDistance = blurDistance;
		blurColor = sourceText.color;
		blurTexts = new Text[blurCount];
		for (int i = 0; i < blurCount; i++) {
			GameObject go = new GameObject ();
			go.transform.SetParent (transform);
			go.transform.localScale = Vector3.one;
			Text t = go.AddComponent<Text> ();
			t.font = sourceText.font;
			t.fontSize = sourceText.fontSize;
			t.color = sourceText.color;
			t.alignment = sourceText.alignment;
			t.horizontalOverflow = sourceText.horizontalOverflow;
			t.verticalOverflow = sourceText.verticalOverflow;
			t.text = sourceText.text;
			t.rectTransform.sizeDelta = sourceText.rectTransform.sizeDelta;
			go.SetActive (renderBlur);
			blurTexts[i] = t;
		}
		SetPosition ();
	}

	void SetPosition(){
		// Lets renderBlur be toggled at runtime to show or hide the copies.
		if (renderBlur != blurActive) {
			for (int i = 0; i < blurTexts.Length; i++) {
				blurTexts[i].gameObject.SetActive (renderBlur);
			}
			blurActive = renderBlur;
		}
		// Positions and color are recalculated only when blurDistance changes, so a change to the
		// source color alone is not applied.
		if (lastBlurDistance == blurDistance) {
			return;
		}
		lastBlurDistance = blurDistance;
		Text t;
		Vector2 v;
		float angle = 360f / blurCount;
		blurColor = sourceText.color;
		// Example: with source alpha 1, distance reduced from 50 to 25 and multiplier 0.5, the
		// alpha is 1 × 0.5 × 0.5 = 0.25.
		blurColor.a = sourceText.color.a * (blurDistance / initialBlurDistance) * blurAlphaMultiplier;
		for (int i = 0; i < blurTexts.Length; i ++) {
			t = blurTexts [i];
			// Example: with blurCount 8 the copies sit 45° apart, and copy 2 lands at (0,
			// blurDistance).
			float a = angle * i * Mathf.Deg2Rad;
			v = Vector2.zero;
			v.x += Mathf.Cos (a) * blurDistance;
			v.y += Mathf.Sin (a) * blurDistance;
			t.rectTransform.anchoredPosition = v;
			t.color = blurColor;
		} 
	}


	void Update(){
		// After renderBlur is turned off, one more pass still runs so the copies are deactivated.
		if (!renderBlur && !blurActive) {
			return;
		}
		SetPosition ();
	}

}
