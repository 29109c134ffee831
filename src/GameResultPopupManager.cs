/*
 * Scene-wide entry point for queuing result-screen popups. Each Show method wraps a panel, its
 * string values and its callbacks in a PopupInfo and passes that to the popup controller.
 * CheckPopups reads what the finished stage produced (level-ups, a helmet, schematics, cartridges,
 * a coupon) and adds a popup for each, in that order. Init only forwards to the controller's Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 게임 씬에서 특정 상황에 팝업을 띄우는 매니저
/// </summary>
public class GameResultPopupManager : SceneSingleton<GameResultPopupManager> {
    [Header("Popup Controllers")]
    [Space]
    public PopupController popupController;

    [Header("Popups")]
    [Space]
    public GameResultHelmetPopupPanel gameResultHelmetPopup;
    public GameResultLevelUpPopupPanel gameResultLevelUpPopup;
    public SchematicPopupPanel gameResultSchematicPopup;
    public SachikaCouponPopup sachikaCouponPopop;
    public ChargeFuelPopupPanel chargeFuelPopupPanel;
    public CartridgePopupPanel cartridgePopupPanel;
    public BossRushPopupPanel bossRushPopupPanel;
    public NormalPopupPanel normalPopupPanel;

    /// <summary>
    /// Queues the coupon popup with no values, because the panel reads the coupon count itself.
    /// </summary>
    public void ShowSachikaCouponPopup(BasePopup.OnConfirmCallbackEvent callbackFunction = null) {
        PopupInfo popupInfo = new PopupInfo(sachikaCouponPopop,
            null,
            callbackFunction,
            null);
        popupController.AddPopup(popupInfo);
    }

    public void Init() {
        popupController.Init();
    }

    public void CheckPopups() {

        // The local copy counts down so the popups show each level reached, in ascending order.
        // With current level 7 and 3 level-ups, the popups show 5, 6 and 7. The loop bound reads
        // the manager's field, not the local.
        int levelUpCount = Singleton<StageScoreManager>.Instance.levelUpCount;
        for (int i = 0; i < Singleton<StageScoreManager>.Instance.levelUpCount; i++) {
            levelUpCount--;
            int showingLevel = (int)Global.Instance.level - levelUpCount;
            ShowGameResultLevelUpPopup(showingLevel);
        }

        if (!String.IsNullOrEmpty(GameResultManager.Instance.gainHelmetId)) {
            // Confirming the helmet popup runs WearHelmet, which equips the gained helmet.
            ShowGameResultHelmetPopup(GameResultManager.Instance.gainHelmetId, WearHelmet);
        }

        // Dequeuing empties the schematic and cartridge queues, so a second call won't repeat
        // those popups. The level-up count, helmet id and coupon flag are not cleared here.
        while (GameResultManager.Instance.gainSchematics.Count > 0) {
            ShowGameResultSchematicPopup(GameResultManager.Instance.gainSchematics.Dequeue());
        }

        while (GameResultManager.Instance.gainCartridges.Count > 0) {
            ShowCartridegePopup(GameResultManager.Instance.gainCartridges.Dequeue());
        }

        if (GameResultManager.Instance.gainSachikaCoupon) {
            ShowSachikaCouponPopup();
        }
    }

    public void ShowNormalPopup(string description, bool isSingleButton = false, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null) {
        // The normal panel receives the description and a "Single" or "Double" button mode as its
        // two values.
        string buttonMode = isSingleButton ? "Single" : "Double";

        PopupInfo popupInfo = new PopupInfo(normalPopupPanel,
            new string[] { description, buttonMode },
            confirmCallbackFunction,
            cancelCallbackFunction);

        popupController.AddPopup(popupInfo);
    }

    /// <summary>
    /// Equips the gained helmet, increments the ChangeHelmet log, saves and reloads the player's
    /// helmet.
    /// </summary>
    private void WearHelmet() {
        Global.Instance.helmetId = GameResultManager.Instance.gainHelmetId;
        Global.Instance.IncreaseLog("ChangeHelmet", 1);
        Global.Instance.SaveDifficulties();
        GameResultLoadManager.Instance.LoadCurrentPlayerHelmet();
    }

    public void ShowGameResultHelmetPopup(string helmetId, BasePopup.OnConfirmCallbackEvent callbackFunction = null) {
        PopupInfo popupInfo = new PopupInfo(gameResultHelmetPopup,
            new string[] { helmetId },
            callbackFunction,
            null);
        popupController.AddPopup(popupInfo);
    }

    public void ShowGameResultLevelUpPopup(int level, BasePopup.OnConfirmCallbackEvent callbackFunction = null) {
        PopupInfo popupInfo = new PopupInfo(gameResultLevelUpPopup,
            new string[] { level.ToString() },
            callbackFunction,
            null);
        popupController.AddPopup(popupInfo);
    }

    public void ShowGameResultSchematicPopup(string itemId, BasePopup.OnConfirmCallbackEvent callbackFunction = null) {
        PopupInfo popupInfo = new PopupInfo(gameResultSchematicPopup,
            new string[] { itemId },
            callbackFunction,
            null);
        popupController.AddPopup(popupInfo);
    }

    public void ShowChargeFuelPopup(bool showAdGroup, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null, BasePopup.OnConfirmCallbackEvent watchAdsCallbackEvent = null) {
        // An empty value array is passed, because this panel takes no string arguments.
        PopupInfo popupInfo = new PopupInfo(chargeFuelPopupPanel,
            new string[] { },
            confirmCallbackFunction,
            cancelCallbackFunction);

        // The ad option and callback are set on the panel directly, not through PopupInfo, before
        // the popup is queued.
        chargeFuelPopupPanel.SetWatchedAdsCallbackEvent(showAdGroup, watchAdsCallbackEvent);

        popupController.AddPopup(popupInfo);
    }

    public void ShowCartridegePopup(string itemId, BasePopup.OnConfirmCallbackEvent callbackFunction = null) {
        PopupInfo popupInfo = new PopupInfo(cartridgePopupPanel,
            new string[] { itemId },
            callbackFunction,
            null);
        popupController.AddPopup(popupInfo);
    }

    public void ShowBossRushPopup(string bossRushId, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null, BossRushPopupPanel.OnWatchAdsCallbackEvent watchAdsCallbackEvent = null) {
        PopupInfo popupInfo = new PopupInfo(bossRushPopupPanel,
            new string[] { bossRushId },
            confirmCallbackFunction,
            cancelCallbackFunction);

        // As with fuel, the ad callback goes straight to the panel before queuing.
        bossRushPopupPanel.SetWatchedAdsCallbackEvent(watchAdsCallbackEvent);

        popupController.AddPopup(popupInfo);
    }

    /// <summary>
    /// Forwards to the popup controller's count.
    /// </summary>
    public int GetPopupCount() {
        return popupController.GetPopupCount();
    }
}
