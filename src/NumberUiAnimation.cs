/*
 * Counts a Text's number toward a new value in steps instead of jumping. SetValue derives the step
 * from the gap and valueSlice. Update adds one step every animationSpeed seconds and snaps to the
 * target once it goes past it, or after 60 steps.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class NumberUiAnimation : MonoBehaviour
{
	Text text;

	bool play = false;
	int current;
	public bool showAnimation = true;
	public bool showComma = true;

	public bool defaultValueIsZero = true;

	int endValue;
	public int valueSlice = 15;
	public float animationSpeed = 0.05f;
	float animationPlayTime;
	int increaseUnit;
	int playerSlice = 0;
	const int maxIterationValue = 60;

	void Awake ()
	{
		text = GetComponent<Text> ();
		if (defaultValueIsZero) {
			SetText (0);
		}
	}

	public void SetValue (int value)
	{
		if (showAnimation == false) {
			play = false;
			SetText (value);
			return;
		} else {
			playerSlice = 0;
			endValue = value;
			animationPlayTime = animationSpeed;
			play = true;
			// Example: 0 to 100 with valueSlice 15 gives a step of 6. After 17 steps the count
			// reaches 102 and snaps to 100. A gap smaller than valueSlice gives 0, so the step
			// becomes ±1.
			increaseUnit = (endValue - current) / valueSlice;
			if (increaseUnit == 0) {
				increaseUnit = endValue <= current ? -1 : 1;
			}
		}
	}

	void SetText (int value)
	{
		current = value;
		if (showComma) {
			text.text = value.ToString ("#,##0");
		} else {
			text.text = value.ToString ();
		}
	}

	void Update ()
	{
		if (play == false) {
			return;
		} else {
			animationPlayTime -= Time.deltaTime;
			if (animationPlayTime <= 0) {
				animationPlayTime += animationSpeed;
				// Clamps at int.MaxValue instead of wrapping.
				if (((long)current + (long)(increaseUnit)) > int.MaxValue) {
					SetText (int.MaxValue);
				} else {
					SetText (value: current + increaseUnit);
				}
				playerSlice++;
				if ((increaseUnit > 0 && current > endValue) || (increaseUnit < 0 && current < endValue) || playerSlice > maxIterationValue) {
					SetText (endValue);
					play = false;
				}
			}
		}
	}
}
