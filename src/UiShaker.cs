/*
 * Jitters a RectTransform around the anchored position it had when Shake was called, with a
 * strength that fades from shakeMax to zero over duration.
 */
using UnityEngine;

public class UiShaker : MonoBehaviour 
{
	public RectTransform target;
	private float shakeMax = 10f;
	private bool isShaking;
	private float currentTime;
	public float duration = 0.5f;

	private float currentShakeInterval;
	public float shakeInterval = 0.03f;
	private Vector2 originPosition;

	public void Shake()
	{
		isShaking = true;
		currentTime = 0;
		originPosition = target.anchoredPosition;
		currentShakeInterval = shakeInterval;
	}

	void Update () 
	{
		if (!isShaking)
		{
			return;
		}

		currentShakeInterval -= Time.deltaTime;
		currentTime += Time.deltaTime;

		if (currentShakeInterval > 0)
		{
			return;
		}

		currentShakeInterval = shakeInterval;

		// Lerp clamps at 1, so the tick that ends the shake uses radius 0 and puts the target back
		// on its origin.
		var shakingRate = Mathf.Lerp(shakeMax, 0, currentTime / duration);

		target.anchoredPosition = originPosition + Random.insideUnitCircle * shakingRate;

		if (currentTime >= duration)
		{
			isShaking = false;
		}
	}
}
