/*
 * Steps the Text's color back and forth through loopColorArray. It either jumps between colors or,
 * when useSmooth is set, blends into each one. Each step lasts 1/speed seconds. Arrays with fewer
 * than two colors leave the text untouched.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextColorLooper : MonoBehaviour {

	public Color[] loopColorArray;
	public float speed = 2f;
	public bool useSmooth = false;

	private Text text;
	private float progress;
	private int currentIndex;
	private int direction;
	private Color currentColor;
	private Color previousColor;

	void Awake () {
		text = GetComponent<Text> ();
		if (loopColorArray.Length < 2) {
			return;
		}
		direction = 1;
		currentIndex = 0;
		currentColor = loopColorArray[currentIndex];
		text.color = currentColor;
		// The first step targets color 0 again, so the text holds its starting color for one step.
		SetNextColor ();
	}

	void Update(){
		if (loopColorArray.Length < 2) {
			return;
		}	
		// Example: with speed 2, each step takes 0.5s; the reset in SetNextColor discards any
		// overshoot.
		progress += Time.deltaTime * speed;
		if (useSmooth) {
			text.color = Color.Lerp (previousColor, currentColor, progress);
		}
		if (progress >= 1f) {
			SetNextColor ();
		}
	}

	void SetNextColor(){
		if (loopColorArray.Length < 2) {
			return;
		}
		// The index bounces at both ends. For three colors the sequence is 0, 1, 2, 1, 0, 1, 2,
		// and for two colors it is 0, 1, 0, 1.
		if (currentIndex >= loopColorArray.Length) {
			currentIndex = loopColorArray.Length - 2;
			direction = -1;
		} 
		else if (currentIndex < 0) {
			currentIndex = 1;
			direction = 1;
		}
		if (useSmooth) {
			previousColor = currentColor;
			currentColor = loopColorArray [currentIndex];
		} else {
			text.color = loopColorArray [currentIndex];
		}
		currentIndex += direction;
		progress = 0;
	}

}
