/*
 * Announces a newly developed or upgraded weapon. Init fills the title, gain text, inventory hint
 * and icon from the weapon's data and save entry, then plays the finish sound. Confirming also
 * switches to the weapon through MainMenuManager. Cancelling closes the popup the same way but
 * without the switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponObtainPopupPanel : BasePopup
{
    public Text          titleText;
    public Text          gainText;
    public Image         weaponIconImage;
    public Text          descriptionText;
    public AudioClip     finishDevelopClip;
    private string       weaponId;

    #region PublicFunc
    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
        weaponId = values[0];

        var weaponInfo = GameData.Instance.m_dicWeapon[weaponId];
        var weaponSaveData = Global.Instance.GetWeapon(weaponId);

        // The save entry has already advanced, so nextUpgradeCount - 1 is the level just finished,
        // and the count must be at least 1. A count of 1 shows entry 0 with the gain text; a count
        // of 3 shows entry 2 with the upgrade text.
        titleText.text = GameData.Instance.texts[weaponInfo.upgradeList[(int)weaponSaveData.nextUpgradeCount - 1].nameTextId];

        if(weaponSaveData.nextUpgradeCount == 1)
        {// 신규 개발
            gainText.text = GameData.Instance.texts["WeaponPopup_GainWeapon"];
        }
        else
        {// 개선
            gainText.text = GameData.Instance.texts["WeaponPopup_UpgradeWeapon"];
        }

        string arsenalTypeText;
        // Any type other than "Primary" is labelled secondary.
        if(GameData.Instance.m_dicWeapon[weaponId].weaponType == "Primary")
        {
            arsenalTypeText = GameData.Instance.texts["PrimaryWeapon"];
        }
        else
        {
            arsenalTypeText = GameData.Instance.texts["SecondaryWeapon"];
        }
        descriptionText.text = string.Format(
                GameData.Instance.texts["Popup_CheckInventory"],
                GameData.Instance.texts["MainUI_ItemsButton"],
                arsenalTypeText
                );
        weaponIconImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", weaponId);
        weaponIconImage.GetComponent<AtlasPivotToPositionOnce>().Init();

        SoundManager.Instance.PlayEffect(finishDevelopClip);
    }

    public override void OnCancelEvent()
    {
        // Cancel goes through the base confirm path but skips the weapon switch in OnConfirmEvent.
        base.OnConfirmEvent();
    }

    public override void OnConfirmEvent()
    {
        base.OnConfirmEvent();

        SceneSingleton<MainMenuManager>.Instance.ChangeWeaponDirectly(weaponId);
    }
    #endregion
}
