using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests : GameTest
{
    // IAP10: 30 platinum coins and 5 bonus coins.
    private const string k_Product = "IAP10";
    private const int k_Coins = 35;

    private int thanked;

    // Behind the licence: the loading steps, then the shop's store setup as OnInitPlatformRelatives
    // does it, until the store has answered.
    private static UnityInAppPurchasing OpenShop()
    {
        LoadGameData();
        LoadSave();
        GlobalUi ui = GlobalUi.Instance;
        // As the GlobalUi prefab has it: one icon for each product.
        ui.cashProductIconArray = new Sprite[10];
        ui.unityInAppPurchasing.Init();
        Assert.True(RunUntil(() => ui.unityInAppPurchasing.GetProduct(k_Product).priceText == "$0.99", 10));
        return ui.unityInAppPurchasing;
    }

    private static NormalPopupPanel SystemPopup
    {
        get { return GlobalUi.Instance.globalPopup.systemPopupPanel; }
    }

    [Fact]
    public void BuyingPlatinumCoinsGrantsThemOnceAndConfirmsThePurchase()
    {
        ReceiptServer.Start();
        try
        {
            UnityInAppPurchasing shop = OpenShop();
            UnityPurchasing.TestBuyer = product => true;
            int coins = Global.Instance.cashCoin;
            int platinum = Global.Instance.platinumCoin;

            // What the coin button does (PurchaseCoinPanel.OnPurchaseEvent).
            shop.PurchaseProduct(k_Product, () => thanked++);
            Assert.True(RunUntil(() => thanked == 1));
            EngineLoop.RunFrames(30);
            Assert.Equal(1, thanked);
            Assert.Equal(coins + k_Coins, (int)Global.Instance.cashCoin);
            Assert.Equal(platinum + k_Coins, (int)Global.Instance.platinumCoin);
            Assert.True(GlobalUi.Instance.globalPopup.platinumCoinPopupPanel.gameObject.activeSelf);

            // Confirmed with the store: it sells the same product again (a pending one it would not).
            shop.PurchaseProduct(k_Product, () => thanked++);
            Assert.True(RunUntil(() => thanked == 2));
            Assert.Equal(coins + 2 * k_Coins, (int)Global.Instance.cashCoin);
        }
        finally
        {
            ReceiptServer.Stop();
        }
    }

    [Fact]
    public void UnpaidPurchaseGrantsNothingAndShowsTheFailure()
    {
        UnityInAppPurchasing shop = OpenShop();
        int coins = Global.Instance.cashCoin;

        shop.PurchaseProduct(k_Product, () => thanked++);
        Assert.True(RunUntil(() => SystemPopup.descriptionText.text != string.Empty));
        EngineLoop.RunFrames(30);

        // No time from the time server in tests, so the game calls it a network error.
        Assert.Equal(GameData.Instance.texts["Popup_NetworkError"], SystemPopup.descriptionText.text);
        Assert.False(GlobalUi.Instance.globalPopup.loadingPopup.gameObject.activeSelf);
        Assert.Equal(0, thanked);
        Assert.Equal(coins, (int)Global.Instance.cashCoin);
    }

    [Fact]
    public void ReceiptServerDownOrRefusingGrantsNothing()
    {
        UnityInAppPurchasing shop = OpenShop();
        Product bought = null;
        UnityPurchasing.TestBuyer = product =>
        {
            bought = product;
            return true;
        };
        int coins = Global.Instance.cashCoin;

        // Down: one more try, then the connect error with a button to try again; nothing granted.
        shop.PurchaseProduct(k_Product, () => thanked++);
        Assert.True(RunUntil(() => SystemPopup.descriptionText.text != string.Empty));
        Assert.Equal(GameData.Instance.texts["Popup_ReceiptServerConnectError"], SystemPopup.descriptionText.text);
        Assert.Equal(0, thanked);
        Assert.Equal(coins, (int)Global.Instance.cashCoin);

        ReceiptServer.Start();
        try
        {
            // Up again, the person taps the button: the still pending purchase is granted.
            SystemPopup.confirmButton.onClick.Invoke();
            Assert.True(RunUntil(() => thanked == 1));
            Assert.Equal(coins + k_Coins, (int)Global.Instance.cashCoin);

            // The same receipt sent again is refused: nothing more.
            string payload = JsonConvert.DeserializeObject<Dictionary<string, string>>(bought.receipt)["Payload"];
            shop.StartCoroutine(shop.ValidateReceiptServer(k_Product, GooglePlay.Name, payload, bought.transactionID, "USD", "0.99"));
            EngineLoop.RunFrames(30);
            Assert.Equal(1, thanked);
            Assert.Equal(coins + k_Coins, (int)Global.Instance.cashCoin);
        }
        finally
        {
            ReceiptServer.Stop();
        }
    }
}
