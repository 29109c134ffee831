/*
 * Routes main-scene popup requests to one of two PopupControllers: the lower controller for
 * ordinary panels, the upper one for panels in the "Upper Popups" group. Each Show method packs
 * its arguments into a string array in the order its panel expects, pairs it with optional confirm
 * and cancel callbacks in a PopupInfo, and passes that to AddPopup on the chosen controller. Init
 * sets up both controllers, and disabling the component clears both. Some Show methods also hand
 * an ad callback straight to the panel instance, outside PopupInfo, before the popup is added.
 */
using UnityEngine;
using System;

/// <summary>
/// 팝업을 띄우기 위한 매니저(MainScene | 일반 팝업용 싱글톤)
/// </summary>
public class MainMenuPopupManager : SceneSingleton<MainMenuPopupManager>
{
    [Header("Popup Conrollers")]
    [Space]
    public PopupController lowerPopupController;
    /// <summary>
    /// Receives the gold-increase, achievement-clear, boss-rush, helmet, cartridge, fuel, use-age
    /// and upper normal popups.
    /// </summary>
    public PopupController upperPopupController;

    [Space]
    [Header("Upper Popups")]
    public GoldIncreasePopupPanel goldIncreasePopupPanel;
    public AchievementClearPopupPanel achievementClearPopupPanel;
    public NormalPopupPanel upperNormalPopupPanel;
    public ChargeFuelPopupPanel chargeFuelPopupPanel;
    public ChargeCartridgePopupPanel chargeCartridgePopupPanel;
    public BossRushPopupPanel bossRushPopupPanel;
    public HelmetChangePopupPanel helmetChangePopupPanel;
    public BasePopup useAgePopup;

    [Space]
    [Header("Lower Popups")]
    public ItemSellPopupPanel itemSellPopupPanel;
    public StageEnterPopupPanel stageEnterPopupPanel;
    public GameModeEnterPopup gameModeEnterPopupPanel;
    public BonusStageEnterPopupPanel bonusStageEnterPopupPanel;
    public BuyWeaponPopupPanel buyWeaponPopupPanel;
    public WeaponObtainPopupPanel weaponObtainPopupPanel;
    public AchievementPopupPanel achivementPopupPanel;
    public SchematicPopupPanel schematicPopupPanel;
    /// <summary>
    /// A second SchematicPopupPanel instance, so daily-box schematics use their own panel rather
    /// than sharing schematicPopupPanel.
    /// </summary>
    public SchematicPopupPanel dailyBoxSchematicPopupPanel;
    public ResourcePopupPanel dailyBoxResourcePopupPanel;
    public NormalPopupPanel normalPopupPanel;
    public SettingPopupPanel settingPopupPanel;
    public ServicesPopupPanel servicesPopupPanel;
    public DifficultyPopupPanel difficultyPopupPanel;
    public SavePopupPanel savePopupPanel;
    public BasePopup cheatPopupPanel;
    public ItemBuyDescriptionPopupPanel itemBuyDescriptionPopupPanel;
    public WeaponDevelopSkipPopupPanel weaponDevelopSkipPopupPanel;
    public CostCoinPopupPanel costCoinPopupPanel;

    /// <summary>
    /// Calls Init on both controllers, lower first and then upper.
    /// </summary>
    public void Init()
    {
        lowerPopupController.Init();
        upperPopupController.Init();
    }

    /// <summary>
    /// Unity calls OnDisable when the component or its object is disabled, so popups waiting in
    /// either controller are dropped along with it.
    /// </summary>
    private void OnDisable()
    {
        ClearPopup();
    }

    private void ClearPopup()
    {
        lowerPopupController.ClearAllPopup();
        upperPopupController.ClearAllPopup();
    }

    /// <summary>
    /// Stops the timer-driven popups on both controllers, lower first and then upper.
    /// </summary>
    private void StopTimerPopup()
    {
        lowerPopupController.StopTimerPopups();
        upperPopupController.StopTimerPopups();
    }

    /// <summary>
    /// isSingleButton becomes the marker string "Single" or "Double" in values[1].
    /// NormalPopupPanel.Init compares that entry with "Single" and uses it, together with which
    /// callbacks are non-null, to decide which buttons to show. For example, a call with only a
    /// description shows just the cancel button.
    /// </summary>
    public void ShowNormalPopup(string description, bool isSingleButton = false, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        string buttonKind = isSingleButton ? "Single" : "Double";
        PopupInfo popupInfo = new PopupInfo(normalPopupPanel, new string[] { description, buttonKind }, confirmCallbackFunction, cancelCallbackFunction);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowCostCoinPopupPanel(string description, string costCoinText, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        // The values are the description followed by the cost text. Both callbacks pass through
        // unchanged.
        PopupInfo popupInfo = new PopupInfo(costCoinPopupPanel, new string[] { description, costCoinText }, confirmCallbackFunction, cancelCallbackFunction);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowItemBuyDescriptionPopup(string description, string itemName, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null)
    {
        // The array puts itemName first and description second, the reverse of the parameter
        // order, to match what the panel reads.
        PopupInfo popupInfo = new PopupInfo(itemBuyDescriptionPopupPanel, new string[] { itemName, description }, confirmCallbackFunction, null);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowUpperAchievementClearPopup(string text, float autoCloseTime, BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        // autoCloseTime is passed as text through float.ToString, which formats with the current
        // culture. Under some locales, 1.5 becomes "1,5".
        PopupInfo popupInfo = new PopupInfo(achievementClearPopupPanel, new string[] { text, autoCloseTime.ToString() }, callbackFunction, null);

        upperPopupController.AddPopup(popupInfo);
    }

    #region - LowerPopup -

    public void ShowBuyWeaponPopup(BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        // Passes an empty array rather than null, and the callback fills the confirm slot only.
        PopupInfo popupInfo = new PopupInfo(buyWeaponPopupPanel, new string[] { }, callbackFunction, null);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowWeaponObtainPopup(string weaponId, BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        PopupInfo popupInfo = new PopupInfo(weaponObtainPopupPanel, new string[] { weaponId }, callbackFunction, null);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowStageEnterPopup(string stageId)
    {
        // Uses the PopupInfo constructor that takes no callbacks, so the stage id is the only data
        // the panel receives. The same holds for the game-mode and bonus-stage variants below.
        PopupInfo popupInfo = new PopupInfo(stageEnterPopupPanel, new string[] { stageId });

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowGameModeEnterPopup(string gameModeId)
    {
        PopupInfo popupInfo = new PopupInfo(gameModeEnterPopupPanel, new string[] { gameModeId });

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowBonusStageEnterPopup(string bonusStageId)
    {
        PopupInfo popupInfo = new PopupInfo(bonusStageEnterPopupPanel, new string[] { bonusStageId });

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowSchematicPopup(string itemId, BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        PopupInfo popupInfo = new PopupInfo(schematicPopupPanel, new string[] { itemId }, callbackFunction, null);

        lowerPopupController.AddPopup(popupInfo);
    }
    
    public void ShowDailyBoxSchematicPopup(string itemId, BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        PopupInfo popupInfo = new PopupInfo(dailyBoxSchematicPopupPanel, new string[] { itemId }, callbackFunction, null);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowDailyBoxResourcePopup(string resourceType, int count, BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        // The count is stringified so it can travel in the values array after the resource type.
        PopupInfo popupInfo = new PopupInfo(dailyBoxResourcePopupPanel, new string[] { resourceType, count.ToString() }, callbackFunction, null);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowItemSellPopup(string itemId, int count)
    {
        // The values are the item id followed by the count as text. No callbacks are supplied.
        PopupInfo popupInfo = new PopupInfo(itemSellPopupPanel, new string[] { itemId, count.ToString() });

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowAchivementPopup(BasePopup.OnCancelCallbackEvent callbackFunction = null)
    {
        // The values array is null, not empty. The callback is put in the cancel slot, so it goes
        // wherever the panel routes its cancel path.
        PopupInfo popupInfo = new PopupInfo(achivementPopupPanel, null, null, callbackFunction);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowSettingPopup(BasePopup.OnConfirmCallbackEvent callbackFuction = null)
    {
        // Only the confirm callback is given. The settings, services, difficulty, save and cheat
        // popups all follow this shape, with null values.
        PopupInfo popupInfo = new PopupInfo(settingPopupPanel, null, callbackFuction);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowServicesPopup(BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        PopupInfo popupInfo = new PopupInfo(servicesPopupPanel, null, callbackFunction);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowDifficultyPopup(BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        PopupInfo popupInfo = new PopupInfo(difficultyPopupPanel, null, callbackFunction);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowSavePopup(BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        PopupInfo popupInfo = new PopupInfo(savePopupPanel, null, callbackFunction);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowCheatPopup(BasePopup.OnConfirmCallbackEvent callbackFuction = null)
    {
        PopupInfo popupInfo = new PopupInfo(cheatPopupPanel, null, callbackFuction);

        lowerPopupController.AddPopup(popupInfo);
    }

    public void ShowWeaponDevelopSkipPopup(string weaponId, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null, WeaponDevelopSkipPopupPanel.OnWatchAdsCallbackEvent watchAdsCallbackEvent = null)
    {
        // The ad callback is not part of PopupInfo. It is handed to the panel now, at request
        // time, and the setter is called even when the callback is null.
        PopupInfo popupInfo = new PopupInfo(weaponDevelopSkipPopupPanel, new string[] { weaponId }, confirmCallbackFunction, cancelCallbackFunction);

        weaponDevelopSkipPopupPanel.SetWatchedAdsCallbackEvent(watchAdsCallbackEvent);

        lowerPopupController.AddPopup(popupInfo);
    }
    #endregion

    #region - UpperPopup -

    public void ShowUpperGoldIncreasePopup(string text, float autoCloseTime, BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        // Same layout as the achievement-clear popup: the text, then the auto-close time as
        // culture-formatted text.
        PopupInfo popupInfo = new PopupInfo(goldIncreasePopupPanel, new string[] { text, autoCloseTime.ToString() }, callbackFunction, null);

        upperPopupController.AddPopup(popupInfo);
    }

    public void ShowBossRushPopup(string bossRushId, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null, BossRushPopupPanel.OnWatchAdsCallbackEvent watchAdsCallbackEvent = null)
    {
        PopupInfo popupInfo = new PopupInfo(bossRushPopupPanel, new string[] { bossRushId }, confirmCallbackFunction, cancelCallbackFunction);

        // The ad callback is set on the panel before the popup is added to the upper controller,
        // as in the weapon-develop-skip case.
        bossRushPopupPanel.SetWatchedAdsCallbackEvent(watchAdsCallbackEvent);

        upperPopupController.AddPopup(popupInfo);
    }

    /// <summary>
    /// Unlike the other methods, the callback has no default, so callers must pass one, even if it
    /// is null.
    /// </summary>
    public void ShowHelmetChangePopup(string helmetId, BasePopup.OnConfirmCallbackEvent callbackFunction)
    {
        PopupInfo popupInfo = new PopupInfo(helmetChangePopupPanel, new string[] { helmetId }, callbackFunction, null);

        upperPopupController.AddPopup(popupInfo);
    }
    #endregion

    public void ShowUpperNormalPopup(string text, bool isSingleButton = false, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        string buttonKind = isSingleButton ? "Single" : "Double";
        // Uses the same "Single"/"Double" convention as ShowNormalPopup, but targets the separate
        // upperNormalPopupPanel on the upper controller.
        PopupInfo popupInfo = new PopupInfo(upperNormalPopupPanel, new string[] { text, buttonKind }, confirmCallbackFunction, cancelCallbackFunction);

        upperPopupController.AddPopup(popupInfo);
    }

    public void ShowChargeCartridgePopup(string bonusStageId, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null, ChargeCartridgePopupPanel.OnWatchAdsCallbackEvent watchAdsCallbackEvent = null)
    {
        // The single value sent to the cartridge panel is the parameter named bonusStageId.
        PopupInfo popupInfo = new PopupInfo(chargeCartridgePopupPanel, new string[] { bonusStageId }, confirmCallbackFunction, cancelCallbackFunction);

        chargeCartridgePopupPanel.SetWatchedAdsCallbackEvent(watchAdsCallbackEvent);

        upperPopupController.AddPopup(popupInfo);
    }

    public void ShowUpperUseAgePopup()
    {
        // Shows useAgePopup with an empty values array and no callbacks, so the panel gets no data
        // from this call.
        PopupInfo popupInfo = new PopupInfo(useAgePopup, new string[] { }, null, null);

        upperPopupController.AddPopup(popupInfo);
    }

    public void ShowChargeFuelPopup(bool showAdGroup, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null, BasePopup.OnConfirmCallbackEvent watchAdsCallbackEvent = null)
    {
        PopupInfo popupInfo = new PopupInfo(chargeFuelPopupPanel, new string[] { }, confirmCallbackFunction, cancelCallbackFunction);

        // The fuel panel's setter takes the showAdGroup flag together with the ad callback. Here
        // the ad callback is typed as a confirm callback, unlike the other ad setters.
        chargeFuelPopupPanel.SetWatchedAdsCallbackEvent(showAdGroup, watchAdsCallbackEvent);

        upperPopupController.AddPopup(popupInfo);
    }
}
