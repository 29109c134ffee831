/*
 * Stores the movable joystick's position in PlayerPrefs under the JoystickButtonX and
 * JoystickButtonY keys. The base class's drag and end-drag handling calls SaveValues here.
 */
using UnityEngine;
using UnityEngine.UI; 

public class JoystickSettingJoystickButton : JoystickSettingMovingButton
{
    public override void SaveAsDefaultValue()
    {
        // Writes the default position to PlayerPrefs but does not move the button.
        PlayerPrefs.SetFloat("JoystickButtonX", MetaData.defaultJoystickPosition.x);
        PlayerPrefs.SetFloat("JoystickButtonY", MetaData.defaultJoystickPosition.y);
    }

    public override void Init(System.Action changeValueCallBack)
    {
        base.Init(changeValueCallBack);

        var defaultPosition = MetaData.defaultJoystickPosition;

        // Each axis is read on its own, so a saved X with no saved Y uses the default Y.
        if (PlayerPrefs.HasKey("JoystickButtonX"))
        {
             defaultPosition.x = PlayerPrefs.GetFloat("JoystickButtonX");
        }

        if (PlayerPrefs.HasKey("JoystickButtonY"))
        {
            defaultPosition.y = PlayerPrefs.GetFloat("JoystickButtonY");
        }

        // Needs rectTransform, which the base class sets in Awake.
        rectTransform.anchoredPosition = defaultPosition;
    }


    protected override void SaveValues()
    {
        PlayerPrefs.SetFloat("JoystickButtonX", rectTransform.anchoredPosition.x);
        PlayerPrefs.SetFloat("JoystickButtonY", rectTransform.anchoredPosition.y);

    }
}
