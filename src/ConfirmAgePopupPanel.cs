/*
 * Shows the birth year and month stored on Global, as the age check popup sets them. They are
 * formatted into the localized confirmation text, year first and month second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmAgePopupPanel : BasePopup
{
	public Text descriptionText;

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		int birthYear = Global.Instance.birthYear;
		int birthMonth = Global.Instance.birthMonth;
		descriptionText.text = string.Format(GameData.Instance.texts["Popup_ConfirmAge_Description"], birthYear, birthMonth);
    }
}
