/*
 * Hooks for the loading image's open and close animations. They play the load and turn-on sounds
 * on the second effect channel and invoke finishAnimation when either animation completes.
 */
using UnityEngine;
using System;

public class BonusStageLoadingImage : MonoBehaviour {
	public Action finishAnimation;

	public AudioClip loadClip;
	public AudioClip turnOnClip;


	public void OnCompleteOpenAnimation()
	{
		finishAnimation();
		gameObject.SetActive(false);
	}

	public void OnPlayLoadClip()
	{
		SoundManager.Instance.PlayEffect2(loadClip);
	}

	public void OnCompleteCloseAnimation() {
		finishAnimation();
	}

	public void StartAnimation()
	{
		gameObject.SetActive(true);
	}

	public void OnPlayTurnOnClip()
	{
		// Stops the load sound first so the two clips don't overlap.
		SoundManager.Instance.StopEffect2 ();
		SoundManager.Instance.PlayEffect2(turnOnClip);
	}
}
