/*
 * A share popup shown over a finished stage. Opening it hides the stage finish timer, requests a
 * combined screenshot, and shows the video area only when a recording exists. The screenshot
 * callback fills the images and sizes the video frames. Cancelling restores the timer and plays
 * the close animation, and the share buttons count at most one Share log for each popup instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialSharePopupPanel : BasePopup {
	public RawImage recordingThumbnailImage;
	public RawImage screenShotImage;
	public GameObject videoGroup;
	public RectTransform videoFrameBackRectTransform_Black;
	public RectTransform videoFrameBackRectTransform_White;
	public RectTransform videoMaskRectTransform;

	private bool m_shareLog;
	// Use this for initialization
	protected override void Awake() {
		base.Awake();

		// Allows a single Share log; whichever share button is used first clears it.
		m_shareLog = true;
	}

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values) {
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		SceneSingleton<StageManager>.Instance.finishTimerPanel.SetActive(false);
		// The images are filled in SaveCombineScreenShotComplete, which also reads videoGroup's
		// active state.
		SceneSingleton<SocialManager>.Instance.SaveCombineScreenShot(SaveCombineScreenShotComplete);
		videoGroup.SetActive(SceneSingleton<SocialManager>.Instance.hasRecord);
	}

	public void OnDisable() {
		StopAllCoroutines();
	}

	private void SaveCombineScreenShotComplete() {
		screenShotImage.texture = SceneSingleton<SocialManager>.Instance.GetCombineTexture();

		if(videoGroup.activeSelf) {
			recordingThumbnailImage.texture = SceneSingleton<SocialManager>.Instance.GetRecordingThumbnail();
			recordingThumbnailImage.SetNativeSize();

			videoFrameBackRectTransform_Black.sizeDelta = videoMaskRectTransform.sizeDelta;
			// The white frame is 5 units larger than the mask in each dimension, so a 200x100 mask
			// gives 205x105 and leaves a border around the black back.
			videoFrameBackRectTransform_White.sizeDelta = videoMaskRectTransform.sizeDelta + new Vector2(5f, 5f);
		}
	}

	public override void OnCancelEvent() {
		base.OnCancelEvent();
		SceneSingleton<StageManager>.Instance.finishTimerPanel.SetActive(true);

		_animator.SetTrigger(MetaData.Close);
	}

	public void OnShareScreenShotClick() {
		SceneSingleton<SocialManager>.Instance.ShareScreenShot();

		if(m_shareLog) {
			Global.Instance.IncreaseLog("Share", 1, string.Empty);
			m_shareLog = false;
		}
	}

	public void OnShareVideoClick() {
		if(videoGroup.activeSelf) {
			// The log is counted only while the video area is shown.
			if(m_shareLog) {
				Global.Instance.IncreaseLog("Share", 1, string.Empty);
				m_shareLog = false;
			}
		}
	}
}
