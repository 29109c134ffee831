/*
 * Stores the movable weapon button's position under its own PlayerPrefs keys. It mirrors the
 * button, and both weapon images with it, for left-handed control. Init loads the position and
 * then applies the current hand setting.
 */
using UnityEngine;

public class JoystickSettingWeaponButton : JoystickSettingMovingButton
{ 
	public Transform primaryWeaponImage;
	public Transform secondaryWeaponImage;
    public override void SaveAsDefaultValue()
    {
        PlayerPrefs.SetFloat("JoystickWeaponButtonX", MetaData.defaultWeaponPosition.x);
        PlayerPrefs.SetFloat("JoystickWeaponButtonY", MetaData.defaultWeaponPosition.y);
    }

    public override void Init(System.Action changeValueCallBack)
	{
		base.Init(changeValueCallBack);

		var defaultPosition = MetaData.defaultWeaponPosition;
		// A missing key keeps that axis at MetaData's default weapon position.
		if (PlayerPrefs.HasKey("JoystickWeaponButtonX"))
		{
			defaultPosition.x = PlayerPrefs.GetFloat("JoystickWeaponButtonX");
		}

		if (PlayerPrefs.HasKey("JoystickWeaponButtonY"))
		{
			defaultPosition.y = PlayerPrefs.GetFloat("JoystickWeaponButtonY");
		}

		rectTransform.anchoredPosition = defaultPosition;

		ChangeHandPosition();
	}

    public void ChangeHandPosition()
    {
        if (Global.Instance.isLeftControl == true)
        {
            // The button is flipped with a negative x scale. The weapon images are flipped again,
            // which cancels the parent's flip, so they are not shown mirrored.
            transform.localScale = new Vector3(-1, 1, 1);
            primaryWeaponImage.transform.localScale = new Vector3(-1, 1, 1);
            secondaryWeaponImage.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            primaryWeaponImage.transform.localScale = new Vector3(1, 1, 1);
            secondaryWeaponImage.transform.localScale = new Vector3(1, 1, 1);
        }

        // Keeps the drag factor positive, so a mirrored scale does not reverse the drag direction.
        dragConst = Mathf.Abs(dragConst);
    }

    protected override void SaveValues()
    {
        PlayerPrefs.SetFloat("JoystickWeaponButtonX", rectTransform.anchoredPosition.x);
        PlayerPrefs.SetFloat("JoystickWeaponButtonY", rectTransform.anchoredPosition.y);
    }
}
