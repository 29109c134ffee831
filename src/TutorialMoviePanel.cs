/*
 * Sets up a tutorial popup that plays a demo and shows title and description text for moving or
 * attacking. The first string in values chooses between them. The demo and the primary weapon icon
 * are mirrored for left-handed control.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMoviePanel : BasePopup
{
	public TutorialMovie tutorialMovie;

	public Text titleText;

	public Text descriptionText;

	public Transform primaryWeaponIconTransform;

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
		if (Global.Instance.isLeftControl)
		{
			// A 180 degree turn about Y mirrors the icon and the demo horizontally. The else
			// branch resets both to zero, so a mirror from an earlier Init does not persist.
			primaryWeaponIconTransform.localEulerAngles = new Vector3(0f, 180f, 0f);
			tutorialMovie.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		}
		else
		{
			primaryWeaponIconTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
			tutorialMovie.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
		// values[0] must exist. Any value other than Move or Attack leaves the animation and the
		// texts unchanged.
		switch (values[0])
		{
		case "Move":
			tutorialMovie.PlayMoveAnimation();
			titleText.text = GameData.Instance.texts["Popup_Tutorial_MoveTitle"];
			descriptionText.text = GameData.Instance.texts["Popup_Tutorial_MoveDesc"];
			break;
		case "Attack":
			tutorialMovie.PlayAttackAnimation();
			titleText.text = GameData.Instance.texts["Popup_Tutorial_AttackTitle"];
			// The 3D Touch description text is used only where Utils.ForceTouchSupported returns
			// true.
			if (Utils.ForceTouchSupported())
			{
				descriptionText.text = GameData.Instance.texts["Popup_Tutorial_AttackDesc_3DTouch"];
			}
			else
			{
				descriptionText.text = GameData.Instance.texts["Popup_Tutorial_AttackDesc"];
			}
			break;
		}
	}
}
