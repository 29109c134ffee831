using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The MainMenu's shop, weapon and item jobs, each from the handler its button or animation event
// calls, through the objects the placeholder rules give.
public class ShopTests : MainMenuTest
{
    static MainMenuPopupManager Popups
    {
        get { return MainMenuPopupManager.Instance; }
    }

    static NormalPopupPanel SystemPopup
    {
        get { return GlobalUi.Instance.globalPopup.systemPopupPanel; }
    }

    // A person taps the popup's confirm button; the closing animation's event follows.
    static void Confirm(BasePopup popup)
    {
        Assert.True(popup.gameObject.activeSelf);
        popup.confirmButton.onClick.Invoke();
        popup.OnDeactive();
        EngineLoop.RunFrames(5);
    }

    // A panel shown again by its tab's button.
    static void Show(MonoBehaviour panel)
    {
        panel.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
        EngineLoop.RunFrames(5);
    }

    // The save as a new start of the program reads it.
    static Global Saved()
    {
        EngineLoop.Step();
        Restart();
        LoadGameData();
        LoadSave();
        return Global.Instance;
    }

    // Asks the time server as UnbiasedTime does, with the server's clock ahead by skew.
    static void AskTimeServer(TimeSpan skew)
    {
        TimeServer.Skew = skew;
        bool? answer = null;
        UnbiasedTime.Instance.StartCoroutine(UnbiasedTime.Instance.ConnectTimeServer(ok => answer = ok));
        Assert.True(RunUntil(() => answer != null) && answer.Value);
    }

    // Rows that the shipped Etc sheet lacks, so that nothing fills (the data's part), as the sheet would give them.
    static void EtcRows()
    {
        EtcInfo etc = GameData.Instance.m_etcInfo;
        etc.first10thGold = 1000;
        etc.first10thBluePlatinumCoinCount = 10;
        etc.dailyBoxBluePlatinumGrantRequiredCount = 10;
        etc.returnGoldMin = 100;
        etc.returnGoldMax = 100;
        etc.schematicReturnProbabilityCount = 1;
        etc.ministoneReturnProbabilityCount = 1;
        etc.gemToSkipSecond = 30;
        etc.shopSchematicRefreshSeconds = 3600;
        etc.refreshSchematicShopGold = 100;
        etc.schematicDiscount = 2;
    }

    // Behind the licence, the loading sequence starts the store and the ads (GlobalUi.OnInitPlatformRelatives).
    static void StartStoreAndAds()
    {
        GlobalUi ui = GlobalUi.Instance;
        // As the GlobalUi prefab has it: one icon for each product.
        ui.cashProductIconArray = new Sprite[10];
        ui.unityInAppPurchasing.Init();
        ui.fyberSdk.Init();
        EngineLoop.RunFrames(10);
    }

    [Fact]
    public void ShopWeaponIsBoughtWithPlatinumOnlyWhenThePlayerHasEnough()
    {
        GotoMainMenu();
        MainMenuManager menu = MainMenuManager.Instance;
        // As the scene has it.
        menu.primaryWeaponPanel.isPrimaryWeapon = true;
        WeaponBuyPanel shop = UnityEngine.Object.FindObjectOfType<WeaponBuyPanel>();
        ShopWeaponInfo sniper = GameData.Instance.m_dicShopWeapon["Shop_Sniper"];

        // What the shop list's entry calls.
        shop.SelectShopWeapon("Shop_Sniper");
        WeaponBuyDetailPanel detail = shop.weaponBuyDetailPanel;
        Assert.Equal(sniper.platinumCoin.ToString("#,##0"), detail.priceText.text);
        Assert.False(detail.buyButton.interactable);

        Global.Instance.IncreasePlatinumCoin(sniper.platinumCoin + 10);
        shop.SelectShopWeapon("Shop_Sniper");
        Assert.True(detail.buyButton.interactable);
        detail.buyButton.onClick.Invoke();
        EngineLoop.RunFrames(5);
        Confirm(Popups.normalPopupPanel);
        // The development gauge confirms itself after its time.
        Assert.True(RunUntil(() => Global.Instance.ContainsWeapon("Sniper"), 300));
        Popups.buyWeaponPopupPanel.OnDeactive();
        EngineLoop.RunFrames(5);
        Confirm(Popups.weaponObtainPopupPanel);

        Assert.Equal(10, (int)Global.Instance.platinumCoin);
        Global saved = Saved();
        Assert.Equal(10, (int)saved.platinumCoin);
        Assert.True(saved.ContainsWeapon("Sniper"));
        Assert.Equal("Sniper", saved.primaryWeaponId);
    }
}
