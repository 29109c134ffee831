/*
 * Fills a purchase confirmation popup for one in-app product. The product id arrives as the first
 * string parameter, and the product's sprite comes from the purchasing component's product info.
 * The description is built from localized texts. The unlimited fuel product gets a single
 * formatted line. Every other id gets an optional pack title line, then the coin amount, then
 * pack-specific extra items appended with " + ".
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatinumCoinPopupPanel : BasePopup
{
	public Image	productImage;
	public Text 	descriptionText;
	
	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		// The base popup receives the callbacks and parameters first, and values must hold at
		// least one entry, since values[0] is read next as the product id.
		base.Init (confirmCallbackFunction, cancelCallbackFunction, values);

		string productId = values[0];

		// Set Image.
		ProductInfo productInfo = GlobalUi.Instance.unityInAppPurchasing.GetProduct(productId);
		productImage.sprite = productInfo.productSprite;

		// Set Text.
		string purchaseText = string.Empty;
		if(productId == "IAPUnlimitedFuel")
		{
			// Only the text's first placeholder is filled, with the number 5, and no coin amount
			// is shown for this product.
			purchaseText = string.Format(GameData.Instance.texts ["Popup_PurchaseUnlimitedFuel"], 5);
		}
		else
		{
			// Pack ids add a title line ending in a newline; an unlisted id adds nothing here and
			// shows only the coin line.
			if(productId == "IAP10Ultimate")
			{
				purchaseText += GameData.Instance.texts["Popup_PurchaseUltimatePack"] + "\n";
			}
			else if(productId == "IAP5Starter")
			{
				purchaseText += GameData.Instance.texts["Popup_PurchaseRookiePack"] + "\n";
			}
			else if(productId == "IAP2Cobra")
			{
				purchaseText += GameData.Instance.texts["Popup_PurchaseCobraPack"] + "\n";
			}
			else if(productId == "IAP3Killer")
			{
				purchaseText += GameData.Instance.texts["Popup_PurchaseKillerPack"] + "\n";
			}
			else if(productId == "IAP5Diego")
			{
				purchaseText += GameData.Instance.texts["Popup_PurchaseDiegoPack"] + "\n";
			}

			// Bonus coins are shown beside the base amount, not summed: 100 base and 20 bonus give
			// "100 + 20", while a bonus of 0 gives just "100".
			string resourceString = productInfo.platinumCoinCount.ToString();
			if(productInfo.bonusPlatinumCoinCount > 0)
			{
				resourceString += " + " + productInfo.bonusPlatinumCoinCount.ToString();
			}
			purchaseText += string.Format(GameData.Instance.texts["Popup_PurchasePlatinumCoin"], resourceString);
			
			if(productId == "IAP10Ultimate")
			{
				// Helmet names are found through the helmet table's text id and are followed by
				// the localized word for helmet.
				purchaseText += " + " + GameData.Instance.texts[GameData.Instance.m_dicHelmet["PaperBag"].textId] + " " + GameData.Instance.texts["Helmet"];
				// The gold amount is formatted with group separators, so 10000 shows as, for
				// example, 10,000, followed directly by the gold text.
				purchaseText += " + " + 10000.ToString("#,##0") + GameData.Instance.texts["Gold"];
			}
			else if(productId == "IAP5Starter")
			{
				purchaseText += " + " + GameData.Instance.texts[GameData.Instance.m_dicHelmet["Rookie"].textId] + " " + GameData.Instance.texts["Helmet"];
			}
			else if(productId == "IAP2Cobra")
			{
				purchaseText += " + " + GameData.Instance.texts[GameData.Instance.m_dicHelmet["WhiteTiger"].textId] + " " + GameData.Instance.texts["Helmet"];
			}
			else if(productId == "IAP3Killer")
			{
				purchaseText += " + " + GameData.Instance.texts[GameData.Instance.m_dicHelmet["KillerMask"].textId] + " " + GameData.Instance.texts["Helmet"];
				// Weapon rewards use the name text of the weapon's first upgrade entry.
				purchaseText += " + " + GameData.Instance.texts[GameData.Instance.m_dicWeapon["KillerSaw"].upgradeList[0].nameTextId];
			}
			else if(productId == "IAP5Diego")
			{
				purchaseText += " + " + GameData.Instance.texts[GameData.Instance.m_dicHelmet["Asuka"].textId] + " " + GameData.Instance.texts["Helmet"];
				purchaseText += " + " + GameData.Instance.texts[GameData.Instance.m_dicWeapon["BounceCannon"].upgradeList[0].nameTextId];
			}
		}

		descriptionText.text = purchaseText;
	}
}
