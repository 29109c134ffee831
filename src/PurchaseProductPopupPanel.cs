/*
 * Fills a shop purchase popup for the product id passed as the first parameter, showing the
 * product's sprite and a short title. Known pack and fuel ids map to fixed localized titles. Any
 * other id is treated as a coin product and described by its coin counts. A separate button
 * handler opens a platform-specific page taken from the game's settings data.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseProductPopupPanel : BasePopup
{
	public Text descriptionText;
	public Image productImage;
	
	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		string productId = values[0];

		ProductInfo productInfo = GlobalUi.Instance.unityInAppPurchasing.GetProduct(productId);
		productImage.sprite = productInfo.productSprite;

		string purchaseText = string.Empty;
		if(productId == "IAP10Ultimate")
		{
			purchaseText = GameData.Instance.texts ["Popup_UltimatePackTitleInShop"];
		}
		else if(productId == "IAP5Starter")
		{
			purchaseText =  GameData.Instance.texts["Popup_RookiePackTitleInShop"];
		}
		else if(productId == "IAP2Cobra")
		{
			purchaseText = GameData.Instance.texts["Popup_CobraPackTitleInShop"];
		}
		else if(productId == "IAP3Killer")
		{
			purchaseText = GameData.Instance.texts["Popup_KillerPackTitleInShop"];
		}
		else if(productId == "IAP5Diego")
		{
			purchaseText = GameData.Instance.texts["Popup_DiegoPackTitleInShop"];
		}
		else if(productId == "IAPUnlimitedFuel")
		{
			purchaseText = GameData.Instance.texts["Popup_UnlimitedFuel"];
		}
		else
		{
			// With 100 base and 20 bonus coins, this yields the localized coin word after 100,
			// then " + 20" and the bonus-coin word; with no bonus, only the first part remains.
			purchaseText = productInfo.platinumCoinCount.ToString() + " " + GameData.Instance.texts["Coin"];
			if(productInfo.bonusPlatinumCoinCount > 0)
			{
				purchaseText += " + " + productInfo.bonusPlatinumCoinCount.ToString() + " " + GameData.Instance.texts["BonusCoins"];
			}
		}

		descriptionText.text = purchaseText;
	}
	
	public void OnCommercialLawButtonEvent()
	{
		// Every platform other than Android, including the editor, opens the iOS address.
		if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.commercialLawUrlAndroid);
		}
		else
		{
			Application.OpenURL(GameData.Instance.m_etcInfo.commercialLawUrlIos);
		}
    }
}
