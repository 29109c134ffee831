using System;
using System.Linq;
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

    // The player has spent the new save's gold and platinum.
    static void SpendStartMoney()
    {
        Global.Instance.DecreaseTotalGold(Global.Instance.totalGold);
        Global.Instance.DecreasePlatinumCoin(Global.Instance.platinumCoin);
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
        SpendStartMoney();
        WeaponBuyPanel shop = UnityEngine.Object.FindObjectOfType<WeaponBuyPanel>();
        ShopWeaponInfo c4 = GameData.Instance.m_dicShopWeapon["Shop_C4"];

        // What the shop list's entry calls.
        shop.SelectShopWeapon("Shop_C4");
        WeaponBuyDetailPanel detail = shop.weaponBuyDetailPanel;
        Assert.Equal(c4.platinumCoin.ToString("#,##0"), detail.priceText.text);
        Assert.False(detail.buyButton.interactable);

        Global.Instance.IncreasePlatinumCoin(c4.platinumCoin + 10);
        shop.SelectShopWeapon("Shop_C4");
        Assert.True(detail.buyButton.interactable);
        detail.buyButton.onClick.Invoke();
        EngineLoop.RunFrames(5);
        Confirm(Popups.normalPopupPanel);
        // The development gauge confirms itself after its time.
        Assert.True(RunUntil(() => Global.Instance.ContainsWeapon("C4"), 300));
        Popups.buyWeaponPopupPanel.OnDeactive();
        EngineLoop.RunFrames(5);
        Confirm(Popups.weaponObtainPopupPanel);

        Assert.Equal(10, (int)Global.Instance.platinumCoin);
        Global saved = Saved();
        Assert.Equal(10, (int)saved.platinumCoin);
        Assert.True(saved.ContainsWeapon("C4"));
        Assert.Equal("C4", saved.primaryWeaponId);
    }

    // The weapon list's icon selects the weapon; the info panel's develop button starts its upgrade.
    static WeaponInfoPanel StartUpgrade(string weaponId, int gold)
    {
        WeaponPanel panel = MainMenuManager.Instance.secondaryWeaponPanel;
        WeaponInfo weapon = GameData.Instance.m_dicWeapon[weaponId];
        Global.Instance.AddItem(weaponId, weapon.upgradeList[1].schematicCount);
        Global.Instance.IncreaseTotalGold(gold);
        Show(panel);
        panel.SelectWeapon(weaponId);
        WeaponInfoPanel info = panel.weaponInfoPanel;
        if (gold < weapon.upgradeList[1].cost)
        {
            Assert.False(info.developButton.interactable);
            Global.Instance.IncreaseTotalGold(weapon.upgradeList[1].cost - gold);
            panel.SelectWeapon(weaponId);
        }
        Assert.True(info.developButton.interactable);
        info.developButton.onClick.Invoke();
        Assert.Equal(Global.WeaponState.Developing, Global.Instance.GetWeapon(weaponId).state);
        return info;
    }

    // The door's opening animation event: a returning player, who has heard the menu's first dialogue,
    // finds the menu open, and its Update finishes the developments whose time is up.
    static void OpenMenu()
    {
        Global.Instance.SetOldMenuDialogue("EnterChapter" + GameData.Instance.GetFirstChapterId("Normal"));
        GlobalUi.Instance.sceneLoader.openingPanel.OnDeactive();
        EngineLoop.RunFrames(5);
    }

    [Fact]
    public void UpgradeIsRefusedWithoutItsGoldThenTakesItsSchematicsAndGoldAndFinishesAfterItsTime()
    {
        TimeServer.Start();
        try
        {
            GotoMainMenu();
            SpendStartMoney();
            Assert.True(RunUntil(() => UnbiasedTime.Instance.ntpTimeOffset != null));
            UpgradeInfo upgrade = GameData.Instance.m_dicWeapon["Bazooka"].upgradeList[1];
            // Short of its schematics, the upgrade neither starts nor takes any.
            Global.Instance.DevelopingWeapon("Bazooka", upgrade.schematicCount, Global.Instance.GetWeapon("Bazooka"));
            Assert.Equal(Global.WeaponState.Open, Global.Instance.GetWeapon("Bazooka").state);
            WeaponInfoPanel info = StartUpgrade("Bazooka", upgrade.cost - 1);
            Assert.Equal(0, (int)Global.Instance.totalGold);
            Assert.Equal(0, (int)Global.Instance.GetItemCount("Bazooka"));
            OpenMenu();
            Assert.Equal(Global.WeaponState.Developing, Global.Instance.GetWeapon("Bazooka").state);

            AskTimeServer(TimeSpan.FromSeconds(upgrade.time + 1));
            EngineLoop.RunFrames(5);
            Assert.Equal(Global.WeaponState.Open, Global.Instance.GetWeapon("Bazooka").state);
            Assert.Equal(2, (int)Global.Instance.GetWeapon("Bazooka").nextUpgradeCount);
            Assert.True(Popups.weaponObtainPopupPanel.gameObject.activeSelf);
            Assert.Equal(2, (int)Saved().GetWeapon("Bazooka").nextUpgradeCount);
        }
        finally
        {
            TimeServer.Stop();
        }
    }

    [Fact]
    public void SkipFinishesTheDevelopmentForPlatinumAndTheAdGrantsNothing()
    {
        GotoMainMenu();
        SpendStartMoney();
        StartStoreAndAds();
        WeaponInfoPanel info = StartUpgrade("Bazooka", 1000);
        OpenMenu();
        int price = GameData.Instance.m_dicWeapon["Bazooka"].upgradeList[1].time / GameData.Instance.m_etcInfo.gemToSkipSecond;
        Global.Instance.IncreasePlatinumCoin(price);

        // The developing group's button.
        info.OnWatchedAd();
        EngineLoop.RunFrames(5);
        WeaponDevelopSkipPopupPanel skip = Popups.weaponDevelopSkipPopupPanel;
        Assert.True(skip.gameObject.activeSelf);
        skip.OnWatchedAd();
        EngineLoop.RunFrames(30);
        Assert.Equal(GameData.Instance.texts["Popup_AdIsNotReady"], SystemPopup.descriptionText.text);
        Assert.Equal(Global.WeaponState.Developing, Global.Instance.GetWeapon("Bazooka").state);

        skip.confirmButton.onClick.Invoke();
        // The skip animation's event, then the closing one's.
        skip.OnDeactive();
        skip.OnDeactive();
        EngineLoop.RunFrames(5);
        Assert.Equal(0, (int)Global.Instance.platinumCoin);
        Assert.Equal(Global.WeaponState.Open, Global.Instance.GetWeapon("Bazooka").state);
        Assert.Equal(2, (int)Saved().GetWeapon("Bazooka").nextUpgradeCount);
    }

    [Fact]
    public void EquippedWeaponAndHelmetAreSaved()
    {
        GotoMainMenu();
        MainMenuManager menu = MainMenuManager.Instance;
        Global.Instance.AddWeapon("BounceCannon");
        Global.Instance.AddHelmet("Rookie");
        Show(menu.secondaryWeaponPanel);
        // The list icon's button.
        foreach (WeaponListIconPanel icon in menu.secondaryWeaponPanel.GetComponentsInChildren<WeaponListIconPanel>())
        {
            icon.SendMessage("OnSelectButtonClicked");
        }
        Assert.Equal("BounceCannon", Global.Instance.secondaryWeaponId);

        // The helmet panel rebuilt, as the game does when a helmet is gained (MainMenuManager.RefreshHelmets).
        menu.RefreshHelmets();
        HelmetInfoPanel[] helmets = menu.helmetPanel.GetComponentsInChildren<HelmetInfoPanel>();
        Assert.Equal(2, helmets.Length);
        helmets[1].GetComponent<Button>().onClick.Invoke();
        EngineLoop.RunFrames(5);
        Confirm(Popups.helmetChangePopupPanel);
        Assert.Equal("Rookie", Global.Instance.helmetId);

        Global saved = Saved();
        Assert.Equal("BounceCannon", saved.secondaryWeaponId);
        Assert.Equal("Rookie", saved.helmetId);
    }

    [Fact]
    public void SellingAnItemAddsItsPriceInGold()
    {
        GotoMainMenu();
        SpendStartMoney();
        Global.Instance.AddItem("Gear", 3);
        Global.Instance.AddItem("Bolt", 2);
        ItemSellPanel list = UnityEngine.Object.FindObjectOfType<ItemSellPanel>();
        Show(list);
        ItemInfoPanel gears = Array.Find(list.GetComponentsInChildren<ItemInfoPanel>(), row => row.itemId == "Gear");
        int price = GameData.Instance.items["Gear"].price;

        // The row's sell button, then the popup's minus button: two of the three.
        gears.OnSellButtonClick();
        EngineLoop.RunFrames(5);
        Popups.itemSellPopupPanel.OnCountMinusButtonClick();
        Assert.Equal((2 * price).ToString("#,##0"), Popups.itemSellPopupPanel.totalPriceText.text);
        Confirm(Popups.itemSellPopupPanel);
        Assert.Equal(2 * price, (int)Global.Instance.totalGold);
        Assert.Equal(1, (int)Global.Instance.GetItemCount("Gear"));

        // Sell all: the rest of the gears and the bolts.
        list.OnSellAll();
        EngineLoop.RunFrames(5);
        Confirm(Popups.normalPopupPanel);
        int total = 3 * price + 2 * GameData.Instance.items["Bolt"].price;
        Assert.Equal(total, (int)Global.Instance.totalGold);
        Global saved = Saved();
        Assert.Equal(total, (int)saved.totalGold);
        Assert.Empty(saved.GetItems());
    }

    [Fact]
    public void DailyBoxOpensOnlyWithTheServersTimeAndRecharges()
    {
        GotoMainMenu();
        SpendStartMoney();
        DailyBoxPanel box = MainMenuManager.Instance.dailyBoxPanel;
        EtcInfo etc = GameData.Instance.m_etcInfo;
        Assert.Equal(1, (int)Global.Instance.SetAndGetDailyBoxCount());

        // No time server: the game's network error, and the box stays shut.
        box.dailyBoxButton.onClick.Invoke();
        Assert.True(RunUntil(() => SystemPopup.gameObject.activeSelf));
        Assert.Equal(GameData.Instance.texts["Popup_NetworkError"], SystemPopup.descriptionText.text);
        Confirm(SystemPopup);
        Assert.Equal(0, (int)Global.Instance.totalDailyBoxCount);

        TimeServer.Start();
        try
        {
            // The first box: its platinum and gold, shown one popup after another (the box's animation ends first).
            box.dailyBoxButton.onClick.Invoke();
            Assert.True(RunUntil(() => Global.Instance.totalDailyBoxCount == 1));
            Assert.True(RunUntil(() => Popups.dailyBoxResourcePopupPanel.gameObject.activeSelf, 200));
            Assert.Equal(etc.first10thBluePlatinumCoinCount.ToString(), Popups.dailyBoxResourcePopupPanel.countText.text);
            Confirm(Popups.dailyBoxResourcePopupPanel);
            Assert.Equal(etc.first10thGold.ToString(), Popups.dailyBoxResourcePopupPanel.countText.text);
            Confirm(Popups.dailyBoxResourcePopupPanel);
            Assert.Equal(etc.first10thGold, (int)Global.Instance.totalGold);
            Assert.Equal(etc.first10thBluePlatinumCoinCount, (int)Global.Instance.platinumCoin);
            Assert.Equal(0, (int)Global.Instance.SetAndGetDailyBoxCount());

            // A charge period later there is a box again: this one gives a schematic of each owned shop weapon and
            // the return gold, drawn between its bounds.
            Global.Instance.AddWeapon("C4");
            AskTimeServer(TimeSpan.FromSeconds(GameData.Instance.m_etcInfo.dailyBoxChargeTime));
            Assert.Equal(1, (int)Global.Instance.SetAndGetDailyBoxCount());
            box.dailyBoxButton.onClick.Invoke();
            Assert.True(RunUntil(() => Global.Instance.totalDailyBoxCount == 2));
            Assert.True(RunUntil(() => Popups.dailyBoxSchematicPopupPanel.gameObject.activeSelf, 200));
            Assert.Equal("1", Popups.dailyBoxSchematicPopupPanel.pieceCountText.text);
            Confirm(Popups.dailyBoxSchematicPopupPanel);
            int returnGold = int.Parse(Popups.dailyBoxResourcePopupPanel.countText.text);
            Assert.InRange(returnGold, etc.returnGoldMin, etc.returnGoldMax);
            Global saved = Saved();
            Assert.Equal(etc.first10thGold + returnGold, (int)saved.totalGold);
            Assert.Equal(1, (int)saved.GetItemCount("C4"));
        }
        finally
        {
            TimeServer.Stop();
        }
    }

    [Fact]
    public void SchematicShopRefreshesForGoldOnlyWhenThePlayerHasEnoughAndSellsPiecesForPlatinum()
    {
        GotoMainMenu();
        SpendStartMoney();
        // The schematic shop opens with this stage's dialogue, which its first clear records.
        Global.Instance.AddNewMenuDialogue("ClearStageUlrich");
        WeaponBuyPanel shop = UnityEngine.Object.FindObjectOfType<WeaponBuyPanel>();
        Show(shop);
        SchematicBuyPanel schematics = shop.GetComponentInChildren<SchematicBuyPanel>();
        Assert.NotEmpty(Global.Instance.GetShopSchematics());

        int price = GameData.Instance.m_etcInfo.refreshSchematicShopGold;
        Global.Instance.IncreaseTotalGold(price - 1);
        schematics.OnRefreshButtonEvent();
        EngineLoop.RunFrames(5);
        Assert.False(schematics.refreshButton.interactable);
        Assert.False(Popups.normalPopupPanel.gameObject.activeSelf);

        Global.Instance.IncreaseTotalGold(1);
        schematics.OnRefreshButtonEvent();
        EngineLoop.RunFrames(5);
        Confirm(Popups.normalPopupPanel);
        Assert.Equal(0, (int)Global.Instance.totalGold);
        // The new offers' slide in: its animation event drops the slots that were there before.
        schematics.OnFinishAnimation();

        // An offer's button: its price in platinum.
        SchematicItemInfo offer = Array.Find(schematics.GetComponentsInChildren<SchematicItemInfo>(), i => i.gameObject.name.StartsWith("schematicItemPanelPrefab"));
        string weaponId = Global.Instance.GetShopSchematics().Keys.First();
        int cost = Global.Instance.GetCoinCostBuySchematic(weaponId);
        Global.Instance.IncreasePlatinumCoin(cost);
        offer.OnButtonClick();
        EngineLoop.RunFrames(5);
        Confirm(Popups.costCoinPopupPanel);
        Assert.Equal(0, (int)Global.Instance.platinumCoin);
        // The purchase popup closes itself after 3 s and refreshes the offers, past the empty slots: the price is now
        // out of reach.
        exceptions.Clear();
        EngineLoop.RunFrames(200);
        Assert.Empty(exceptions);
        Assert.Equal(Color.red, offer.platinumCoinText.color);
        Assert.Equal(1, (int)Global.Instance.GetItemCount(weaponId));
        Global saved = Saved();
        Assert.Equal(1, (int)saved.GetItemCount(weaponId));
        Assert.Equal(1, (int)saved.GetShopSchematics()[weaponId].buyCount);
    }

    [Fact]
    public void SchematicShopWithEveryPieceHeldShowsItsNotice()
    {
        // The shop open, every weapon's pieces held up to its full count (the pieces of weapons not yet owned among
        // them), and the offers refreshed since: none.
        GotoMainMenu(() =>
        {
            Global.Instance.AddNewMenuDialogue("ClearStageUlrich");
            foreach (var pair in GameData.Instance.m_dicWeapon)
            {
                if (GameData.Instance.items.ContainsKey(pair.Key))
                {
                    Global.Instance.AddItem(pair.Key, pair.Value.upgradeList.Sum(upgrade => upgrade.schematicCount));
                }
            }
            Global.Instance.RefreshShopSchematics();
            Assert.Empty(Global.Instance.GetShopSchematics());
        });

        SchematicBuyPanel schematics = UnityEngine.Object.FindObjectOfType<WeaponBuyPanel>().GetComponentInChildren<SchematicBuyPanel>();
        Assert.True(schematics.noticeObject.activeSelf);
        Assert.Equal(GameData.Instance.texts["ShopUI_AllSchematicMax"], schematics.noticeText.text);
        EngineLoop.RunFrames(60);
        Assert.Empty(Global.Instance.GetShopSchematics());
    }

    [Fact]
    public void ShortFuelsAdGrantsNothingAndWithoutPlatinumTheCashShopOpens()
    {
        GotoMainMenu();
        SpendStartMoney();
        StartStoreAndAds();
        Global.Instance.DecreaseFuel(Global.Instance.GetFuel());

        // The stage's enter button with too little fuel: the charge popup.
        MainMenuManager.Instance.StageSelected("Waltz");
        EngineLoop.RunFrames(5);
        Popups.stageEnterPopupPanel.confirmButton.onClick.Invoke();
        EngineLoop.RunFrames(5);
        ChargeFuelPopupPanel charge = Popups.chargeFuelPopupPanel;
        Assert.True(charge.gameObject.activeSelf && charge.adGroup.activeSelf);
        charge.OnWatchedAd();
        EngineLoop.RunFrames(30);
        Assert.Equal(GameData.Instance.texts["Popup_AdIsNotReady"], SystemPopup.descriptionText.text);
        Confirm(SystemPopup);

        // The platinum charge without the platinum: the cash shop instead.
        Confirm(charge);
        Assert.True(GlobalUi.Instance.globalPopup.cashShopPopupPanel.gameObject.activeSelf);
        Assert.Equal(0, (int)Global.Instance.GetFuel());
    }

    [Fact]
    public void StorePurchasesAnsweredUnpaidAndCartridgeAdsGrantNothing()
    {
        TimeServer.Start();
        try
        {
            GotoMainMenu();
            Assert.True(RunUntil(() => UnbiasedTime.Instance.ntpTimeOffset != null));
            StartStoreAndAds();
            GlobalPopup global = GlobalUi.Instance.globalPopup;
            string failed = GameData.Instance.texts["Popup_PurchasingFail"];

            // A coin product's button in the cash shop.
            MainMenuManager.Instance.OnCashShopPopup();
            EngineLoop.RunFrames(5);
            global.cashShopPopupPanel.GetComponentsInChildren<PurchaseCoinPanel>().First(p => p.GetType() == typeof(PurchaseCoinPanel))
                .GetComponent<Button>().onClick.Invoke();
            Assert.True(RunUntil(() => SystemPopup.gameObject.activeSelf));
            Assert.Equal(failed, SystemPopup.descriptionText.text);
            Confirm(SystemPopup);

            // Unlimited fuel from the fuel popup, then a pack's popup.
            Popups.ShowChargeFuelPopup(true);
            EngineLoop.RunFrames(5);
            Popups.chargeFuelPopupPanel.OnUnlimitedFuelButtonClick();
            Assert.True(RunUntil(() => SystemPopup.gameObject.activeSelf));
            Assert.Equal(failed, SystemPopup.descriptionText.text);
            Confirm(SystemPopup);
            global.ShowKillerPackPopupPanel(true);
            EngineLoop.RunFrames(5);
            Confirm(global.killerPackPopupPanel);
            Assert.True(RunUntil(() => SystemPopup.gameObject.activeSelf));
            Assert.Equal(failed, SystemPopup.descriptionText.text);
            Confirm(SystemPopup);

            // A bonus stage entered without its cartridge (the bonus tab's arcade room, its first row): the ad to charge one.
            MainMenuManager.Instance.bonusStageHorizontalButton.GetComponent<Button>().onClick.Invoke();
            ArcadeInfo row = UnityEngine.Object.FindObjectOfType<ArcadeInfo>();
            Assert.Equal("0", row.myCartridgeCountText.text);
            row.OnButtonClick();
            EngineLoop.RunFrames(5);
            Assert.Equal(GameData.Instance.texts[GameData.Instance.m_dicBonusStage["FishingTime"].description], Popups.bonusStageEnterPopupPanel.desciptionText.text);
            Confirm(Popups.bonusStageEnterPopupPanel);
            Popups.chargeCartridgePopupPanel.OnWatchedAd();
            EngineLoop.RunFrames(30);
            Assert.Equal(GameData.Instance.texts["Popup_AdIsNotReady"], SystemPopup.descriptionText.text);

            Global saved = Saved();
            Assert.Equal(0, (int)saved.cashCoin);
            Assert.False(saved.IsUnlimitedFuel());
            Assert.False(saved.ContainsHelmet("KillerMask"));
            Assert.Equal(0, (int)saved.GetItemCount(GameData.Instance.m_dicBonusStage["FishingTime"].cartridgeItemId));
        }
        finally
        {
            TimeServer.Stop();
        }
    }
}
