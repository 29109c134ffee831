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

        var weaponInfo = GameData.Instance.WeaponInfoMap[weaponId];
        var weaponSaveData = Global.Instance.GetWeapon(weaponId);

        titleText.text = GameData.Instance.MultiLanguageTermDataDic[weaponInfo.upgradeInfoArray[(int)weaponSaveData.nextUpgradeCount - 1].name];

        if(weaponSaveData.nextUpgradeCount == 1)
        {// 신규 개발
            gainText.text = GameData.Instance.MultiLanguageTermDataDic["WeaponPopup_GainWeapon"];
        }
        else
        {// 개선
            gainText.text = GameData.Instance.MultiLanguageTermDataDic["WeaponPopup_UpgradeWeapon"];
        }

        string arsenalTypeText;
        if(GameData.Instance.WeaponInfoMap[weaponId].arsenalType == "Primary")
        {
            arsenalTypeText = GameData.Instance.MultiLanguageTermDataDic["PrimaryWeapon"];
        }
        else
        {
            arsenalTypeText = GameData.Instance.MultiLanguageTermDataDic["SecondaryWeapon"];
        }
        descriptionText.text = string.Format(
                GameData.Instance.MultiLanguageTermDataDic["Popup_CheckInventory"],
                GameData.Instance.MultiLanguageTermDataDic["MainUI_ItemsButton"],
                arsenalTypeText
                );
        weaponIconImage.sprite = SceneSingleton<MainMenuLoadManager>.Instance.GetSprite("Ui/WeaponIcons", weaponId);
        weaponIconImage.GetComponent<AtlasPivotToPositionOnce>().Init();

        SoundManager.Instance.PlayEffect(finishDevelopClip);
    }

    public override void OnCancelEvent()
    {
        base.OnConfirmEvent();
    }

    public override void OnConfirmEvent()
    {
        base.OnConfirmEvent();

        SceneSingleton<MainMenuManager>.Instance.ChangeWeaponDirectly(weaponId);
    }
    #endregion
}
