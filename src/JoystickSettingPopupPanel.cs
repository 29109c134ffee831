/*
 * Shows the joystick settings and saves any change the player makes to them. SetButtons copies the
 * stored options in Global.Instance and the saved "JoystickSensitivity" value onto the toggles and
 * the slider. The public toggle handlers and the slider callback write changes back and save them.
 * When the current scene is "GamePlay" and a StageManager exists, each change is also pushed to
 * the live floatingJoystick. The _isInitializeing flag is raised while SetButtons runs, so
 * handlers that check it ignore the value-changed events its own writes cause.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickSettingPopupPanel : BasePopup
{
	public JoystickSettingJoystickButton joystickButton;
	public JoystickSettingWeaponButton weaponButton;
	public AudioClip clickClip;
    public Toggle joystickToggle_Left;
    public Toggle joystickToggle_Right;
    public Toggle joystickFixedPosition;
    public Toggle joystickHideDPad;
	public DividedSlideBar sensitivityBar;

    public Image fixedRangeImage;

	// Use this for initialization
	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);


        SetButtons(true);

        fixedRangeImage.gameObject.SetActive(false);
	}

    /// <summary>
    /// True only while SetButtons runs. Setting a Toggle's isOn raises its value-changed event, so
    /// the handlers return early during that time instead of saving and replaying sounds.
    /// </summary>
    bool _isInitializeing;
	void SetButtons(bool withLeftHand)
	{
        _isInitializeing = true;

        // Assigns isOn only when the value differs, which avoids raising a value-changed event
        // when nothing has changed.
        if (joystickFixedPosition.isOn != Global.Instance.joystickFixedPosition)
            joystickFixedPosition.isOn = Global.Instance.joystickFixedPosition;

        if (joystickHideDPad.isOn != Global.Instance.joystickHideDPad)
            joystickHideDPad.isOn = Global.Instance.joystickHideDPad;

        joystickButton.gameObject.SetActive(!Global.Instance.joystickHideDPad);

		// The nested if has no braces, so the whole hand-toggle sync is skipped when withLeftHand
		// is false. OnDefaultClick uses that path, which leaves the hand toggles and isLeftControl
		// as they were.
		if(withLeftHand)
        if (joystickToggle_Left.isOn != Global.Instance.isLeftControl) {
            joystickToggle_Left.isOn = Global.Instance.isLeftControl;
            // Keeps the right toggle the opposite of the left one, so exactly one hand is shown as
            // selected.
            joystickToggle_Right.isOn = !joystickToggle_Left.isOn;
        }

		// Falls back to 2 when no sensitivity has been saved yet, the same value OnDefaultClick
		// restores.
		int initValue = !PlayerPrefs.HasKey("JoystickSensitivity") ? 2 : PlayerPrefs.GetInt("JoystickSensitivity");
		sensitivityBar.Init(initValue, OnSensitivityValueChange);

		joystickButton.Init(JoystickPositionChanged);
		weaponButton.Init(JoystickPositionChanged);

        _isInitializeing = false;
	}

    public void OnToggleJoystick()
    {
        if (_isInitializeing)
            return;
        
        // Returns early when the stored flag already matches the left toggle, so only a real
        // change plays the click, saves and moves the buttons.
        if (Global.Instance.isLeftControl == joystickToggle_Left.isOn)
            return;

        SoundManager.Instance.PlaySteadyEffect(clickClip);
        Global.Instance.isLeftControl = joystickToggle_Left.isOn;
        Global.Instance.SaveOptions();
        if (GlobalUi.Instance.sceneLoader.currentSceneName == "GamePlay" && SceneSingleton<StageManager>.hasInstance)
        {
            SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeHandControl();
        }

        // Steps run in this order: move the weapon button to the other hand, mirror both buttons'
        // X positions, then tell the in-game joystick about the new positions.
        weaponButton.ChangeHandPosition();

        weaponButton.InversPositionX();
        joystickButton.InversPositionX();

        JoystickPositionChanged();
    }

    public void OnToggleFixedPosition()
    {
        if (_isInitializeing)
            return;
        
        if (Global.Instance.joystickFixedPosition == joystickFixedPosition.isOn)
            return;

        SoundManager.Instance.PlaySteadyEffect(clickClip);
        Global.Instance.joystickFixedPosition = joystickFixedPosition.isOn;
        Global.Instance.SaveOptions();
        if (GlobalUi.Instance.sceneLoader.currentSceneName == "GamePlay" && SceneSingleton<StageManager>.hasInstance)
        {
            SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeFixedPosition();
        }
    }

    public void OnToggleHideDPad()
    {
        if (_isInitializeing)
            return;
        
        if (Global.Instance.joystickHideDPad == joystickHideDPad.isOn)
            return;

        SoundManager.Instance.PlaySteadyEffect(clickClip);
        Global.Instance.joystickHideDPad = joystickHideDPad.isOn;
        Global.Instance.SaveOptions();
        if (GlobalUi.Instance.sceneLoader.currentSceneName == "GamePlay" && SceneSingleton<StageManager>.hasInstance)
        {
            SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeHideDPad();
        }

        joystickButton.gameObject.SetActive(!Global.Instance.joystickHideDPad);
    }

	void JoystickPositionChanged()
	{
		if (GlobalUi.Instance.sceneLoader.currentSceneName == "GamePlay" && SceneSingleton<StageManager>.hasInstance)
		{
			SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeJoystickPosition();
		}
	}

	/// <summary>
	/// Resets fixed position, D-pad hiding and sensitivity, and restores both buttons' default
	/// values. The hand choice is left unchanged.
	/// </summary>
	public void OnDefaultClick()
	{
		Global.Instance.joystickFixedPosition = false;
        Global.Instance.joystickHideDPad = false;
        Global.Instance.SaveOptions();

        PlayerPrefs.SetInt("JoystickSensitivity", 2);

		joystickButton.SaveAsDefaultValue();
		weaponButton.SaveAsDefaultValue();

		// Passing false keeps SetButtons from touching the hand toggles.
		SetButtons(false);

		// When the player uses right-hand control, both restored buttons have their X positions
		// inverted. This is the same mirroring OnToggleJoystick applies on a hand switch.
		if(!Global.Instance.isLeftControl)
		{
			joystickButton.InversPositionX();
			weaponButton.InversPositionX();
			JoystickPositionChanged();
		}

		weaponButton.ChangeHandPosition();

		// Pushes every restored setting to the in-game joystick in one pass, because the
		// individual handlers are not called here.
		if (GlobalUi.Instance.sceneLoader.currentSceneName == "GamePlay" && SceneSingleton<StageManager>.hasInstance)
		{
			SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeJoystickPosition();
			SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeSensitivity();
            SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeHideDPad();
			SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeHandControl();
            SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeFixedPosition();
		}
	}

	void OnSensitivityValueChange(int value)
	{
		// Ignores the value sensitivityBar.Init reports while SetButtons is running.
		if (_isInitializeing)
			return;
		
		SoundManager.Instance.PlaySteadyEffect(clickClip);

        PlayerPrefs.SetInt("JoystickSensitivity", value);
        if (GlobalUi.Instance.sceneLoader.currentSceneName == "GamePlay" && SceneSingleton<StageManager>.hasInstance)
        {
            SceneSingleton<StageManager>.Instance.floatingJoystick.ChangeSensitivity();
        }
	}
}
