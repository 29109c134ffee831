/*
 * Previews the helmet whose id is values[0] on the player model. If the player owns it, the panel
 * shows its name, its effect text and a select title, and enables the inherited confirm button.
 * Otherwise the name is blank, a no-effect message is shown, the helmet's name moves into the
 * title, and confirm is hidden so the helmet cannot be chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelmetChangePopupPanel : BasePopup
{
	public Text nameText;

	public Text descriptionText;

	public GameObject playerGroupObject;

    public Text selectTitleText;

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		string selectHelmetId = values[0];

		playerGroupObject.SetActive(true);

        HelmetInfo helmetInfo = GameData.Instance.m_dicHelmet[selectHelmetId];

        SceneSingleton<MainMenuLoadManager>.Instance.LoadPlayerHelmet(selectHelmetId, true);
		
        if (Global.Instance.ContainsHelmet(selectHelmetId))
		{
			nameText.text = GameData.Instance.texts[helmetInfo.textId];
			descriptionText.text = Utils.GetHelmetEffectString(helmetInfo);
			selectTitleText.text = GameData.Instance.texts["Popup_Title_SelectHelmet"];

			confirmButton.gameObject.SetActive(true);
		}
		else
		{
			nameText.text = string.Empty;
			descriptionText.text = GameData.Instance.texts["Popup_NoHaveHelmetEffect"];
			// For an unowned helmet the title slot carries the helmet's name instead of the
			// selection prompt.
			selectTitleText.text = GameData.Instance.texts[helmetInfo.textId];
			confirmButton.gameObject.SetActive(false);

		}
	}
}
