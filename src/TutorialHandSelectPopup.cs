/*
 * Records which hand the player chose in the tutorial. Index 0 means left control and any other
 * index means right. The method saves the option, writes joystick and weapon button positions to
 * PlayerPrefs, and tells the stage's floating joystick to update its position and hand control. It
 * then confirms the popup.
 */
using UnityEngine;

public class TutorialHandSelectPopup : BasePopup
{
	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
	}

	public void OnHandSelected(int index)
	{
		Global.Instance.isLeftControl = index == 0;
		Global.Instance.SaveOptions();
		// Both branches start from the right-hand MetaData positions. When isLeftControl is false,
		// the X values are negated and Y is stored unchanged, so an X of 100 is saved as -100 for
		// index 1.
		if (!Global.Instance.isLeftControl)
		{
			PlayerPrefs.SetFloat("JoystickButtonX", 0f - MetaData.rightJoystickButtonPosition.x);
			PlayerPrefs.SetFloat("JoystickButtonY", MetaData.rightJoystickButtonPosition.y);
			PlayerPrefs.SetFloat("JoystickWeaponButtonX", 0f - MetaData.rightJoystickWeaponButtonPosition.x);
			PlayerPrefs.SetFloat("JoystickWeaponButtonY", MetaData.rightJoystickWeaponButtonPosition.y);
		}
		else
		{
			PlayerPrefs.SetFloat("JoystickButtonX", MetaData.rightJoystickButtonPosition.x);
			PlayerPrefs.SetFloat("JoystickButtonY", MetaData.rightJoystickButtonPosition.y);
			PlayerPrefs.SetFloat("JoystickWeaponButtonX", MetaData.rightJoystickWeaponButtonPosition.x);
			PlayerPrefs.SetFloat("JoystickWeaponButtonY", MetaData.rightJoystickWeaponButtonPosition.y);
		}
		// These joystick calls come after the option and PlayerPrefs writes, and OnConfirmEvent
		// fires last.
		SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeJoystickPosition();
		SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeHandControl();
		OnConfirmEvent();
	}

	public void SelectHand(int index)
	{
		OnHandSelected(index);
	}
}
