/*
 * Fades the sprite's color through loopColorArray in a loop, one entry per matching
 * loopIntervalArray duration. Each step blends linearly from the color just reached to the next
 * one. The first step starts from whatever color the sprite had when it was enabled.
 */
using UnityEngine;

public class SpriteColorLooper : MonoBehaviour{
	public Color[] loopColorArray;
	public float[] loopIntervalArray;
	public SpriteRenderer targetSprite;
	private Color targetColor;
	private Color startColor;
	private int currentIndex;
	private float currentInterval;
	private float elapsedTime;

	/// <summary>
	/// Only logs the mismatches; it does not correct the arrays.
	/// </summary>
	public void OnValidate(){
		if (loopColorArray.Length == 0) {
			Debug.LogError("Muset Be loopColorArray.Length > 0");
		}
		if (loopColorArray.Length != loopIntervalArray.Length) {
			Debug.LogError("Muset Be loopColorArray.Length == loopIntervalArray.Length");
		}
	}

	/// <summary>
	/// Restarts the cycle at index 0 on every enable.
	/// </summary>
	private void OnEnable(){
		currentIndex = 0;
		currentInterval = loopIntervalArray[currentIndex];
		startColor = targetSprite.color;
		elapsedTime = 0;
		targetColor = loopColorArray[currentIndex];
	}

	private void Update(){
		elapsedTime += Time.deltaTime;
		// Example: with intervals [1, 2] and colors [red, blue], the sprite fades to red over 1s,
		// then red to blue over 2s, then blue back to red over 1s.
		if (elapsedTime >= currentInterval) {
			startColor = loopColorArray[currentIndex];
			currentIndex++;
			if (currentIndex >= loopIntervalArray.Length) {
				currentIndex = 0;
			}
			elapsedTime = 0;
			currentInterval = loopIntervalArray [currentIndex];
			targetColor = loopColorArray [currentIndex];
		}
		targetSprite.color = Color.Lerp (startColor, targetColor, elapsedTime / currentInterval);
	}

}
