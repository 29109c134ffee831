/*
 * Shown when fuel runs short. It offers fuel for a rewarded video or the unlimited-fuel purchase.
 * A finished video adds adFuelReward fuel, saves resources, closes the popup and then calls the
 * stored callback. The purchase passes OnCancelEvent and the same stored callback to
 * PurchaseProduct. SetWatchedAdsCallbackEvent stores that callback and decides whether the ad
 * option is visible.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ChargeFuelPopupPanel : BasePopup
{
	public Text descriptionText;
    public GameObject adGroup;
	public Text unlimitedFuelCoinText;
    public Text unlimitedFuelPriceText;
    public Color ultimatedFuelCoinTextColor;

	protected OnConfirmCallbackEvent onWatchAdsCallbackEvent;
    public void OnWatchedAd()
    {
        GlobalUi.Instance.fyberSdk.ShowVideo(RewardAds);
    }

    public void OnUnlimitedFuelButtonClick()
    {
        // The callback is read at click time, so it must be set beforehand. Otherwise null is
        // passed.
        GlobalUi.Instance.unityInAppPurchasing.PurchaseProduct("IAPUnlimitedFuel", OnCancelEvent, onWatchAdsCallbackEvent);
    }

    void RewardAds()
    {        
        Global.Instance.IncreaseFuel(GameData.Instance.m_etcInfo.adFuelReward);
        Global.Instance.SaveResources();
        OnCancelEvent();
        if (onWatchAdsCallbackEvent != null)
        {
            onWatchAdsCallbackEvent();
        }
    }

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        // The platinum coin count is formatted with group separators, so 12345 shows as "12,345".
        descriptionText.text = string.Format(GameData.Instance.texts["FuelNotEnough"], Global.Instance.platinumCoin.ToString("#,##0"));
        // The bonus of 5 coins is a fixed literal here, not a configured value.
        unlimitedFuelCoinText.text = "+" + 5 + " " + GameData.Instance.texts["Coin"];
        unlimitedFuelPriceText.text = GlobalUi.Instance.unityInAppPurchasing.GetProduct("IAPUnlimitedFuel").priceText;
    }

	public void SetWatchedAdsCallbackEvent(bool showAdGroup, OnConfirmCallbackEvent watchAdsCallbackEvent = null)
	{
		onWatchAdsCallbackEvent = watchAdsCallbackEvent;
        // The ad group is hidden whenever unlimited fuel is owned, even if showAdGroup is true.
        adGroup.SetActive(showAdGroup && Global.Instance.IsUnlimitedFuel() == false);
    }
}
