/*
 * Shows an achievement-cleared popup that plays a sound, then closes itself after a delay given by
 * the caller, or sooner on confirm. The close steps run once, on whichever confirm call comes
 * first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AchievementClearPopupPanel : BasePopup
{
	public AudioClip openClip;
	public Text text;
	bool isAutoClosed;
	float autoCloseDelayTime = 2f;

	public override void Init (OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init (confirmCallbackFunction, cancelCallbackFunction, values);
		text.text = values [0];
		// values[0] is the message and values[1] the delay in seconds; float.Parse throws if that
		// entry is not a number.
		autoCloseDelayTime = float.Parse (values[1]);
		isAutoClosed = false;
		StartCoroutine (AutoClose ());
		SoundManager.Instance.PlayEffect (openClip);
	}

	IEnumerator AutoClose ()
	{
		yield return new WaitForSeconds (autoCloseDelayTime);
		OnConfirmEvent ();
	}

	public override void OnConfirmEvent ()
	{
		// The flag lets the timer and the button both call this method without closing twice.
		if (isAutoClosed) {
			return;
		} else {
			isAutoClosed = true;
		}
		StopAllCoroutines ();
		_animator.SetTrigger (MetaData.Close);
		if (_onConfirmCallbackEvent != null) {
			_onConfirmCallbackEvent ();
		}
		if (cancelButton != null && cancelButton.gameObject.activeSelf) {
			ApplicationManager.Instance.CancelBackKeyEvent (OnCancelEvent);
		}
		SoundManager.Instance.PlayEffect (closeClip);
	}
}
