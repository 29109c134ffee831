/*
 * Offers the cartridge for a bonus stage in return for a rewarded video. Init looks up the stage
 * named in values[0] to find its cartridge item, then fills in the text, count and thumbnail. A
 * finished video adds the configured number of cartridges and saves them. It then closes the popup
 * and calls the optional callback set through SetWatchedAdsCallbackEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Offers cartridges for a rewarded video when the player has none.
/// </summary>
public class ChargeCartridgePopupPanel : BasePopup
{
	public delegate void OnWatchAdsCallbackEvent();

	public Text descriptionText;
	public Image cartridgeImage;
	public Text cartridgeCountText;

	protected OnWatchAdsCallbackEvent onWatchAdsCallbackEvent;
    public void OnWatchedAd()
    {
        // RewardAds is handed to the video SDK as the reward callback and runs only when it
        // invokes it.
        GlobalUi.Instance.fyberSdk.ShowVideo(RewardAds);
    }

    void RewardAds()
    {
        // The ad grants m_etcInfo.cartridgeChargeCount cartridges, matching the count text.
        Global.Instance.AddItem(cartridgeName, GameData.Instance.m_etcInfo.cartridgeChargeCount);
        // Items are saved before the popup closes, so the grant persists even if the callback
        // below changes scenes or state.
        Global.Instance.SaveItems();
        OnCancelEvent();
        if (onWatchAdsCallbackEvent != null)
        {
            onWatchAdsCallbackEvent();
        }
    }

	private string itemName;
    private string cartridgeName;
    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        // values[0] must be a key of m_dicBonusStage, or the dictionary indexer throws. The
        // cartridge id found there must also exist in items.
        itemName = values[0];
        cartridgeName = GameData.Instance.m_dicBonusStage[itemName].cartridgeItemId;
		string itemText = GameData.Instance.texts[GameData.Instance.items[cartridgeName].name];
		descriptionText.text = Utils.SelectPostPosition(string.Format(GameData.Instance.texts["Popup_NoHaveCartridgeItem"], itemText));
		cartridgeCountText.text = "x " + GameData.Instance.m_etcInfo.cartridgeChargeCount.ToString();

		// The thumbnail sprite name is built from the stage key, not the cartridge id.
		cartridgeImage.sprite = MainMenuLoadManager.Instance.GetSprite("Ui/BonusStageThumbnail", "Cartridge_" + itemName);
	}

    /// <summary>
    /// Calling this with no argument clears any callback set earlier.
    /// </summary>
    public void SetWatchedAdsCallbackEvent(OnWatchAdsCallbackEvent watchAdsCallbackEvent = null)
	{
		onWatchAdsCallbackEvent = watchAdsCallbackEvent;
	}
}
