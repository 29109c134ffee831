/*
 * Fills a purchase-confirmation popup for an in-app product. Init takes the product ID as the
 * first value and looks the product up in the shared purchasing service. It then builds a
 * localized description of what the purchase grants. The coin line comes from the product's coin
 * counts, while the helmet, weapon, gold and fuel lines are picked by a fixed switch on the ID.
 * The country code then decides whether the legal notice and the cooling-off button are visible.
 * Both link handlers open the terms-of-use address stored in game data.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPurchasePopupPanel : BasePopup
{
	public Text descriptionText;

	public GameObject noticeTextObject;

	public GameObject coolingoffRightButtonObject;

	public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
		base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
		// values must hold at least one entry, or indexing throws before anything is shown.
		string productID = values[0];
		ProductInfo product = GlobalUi.Instance.unityInAppPurchasing.GetProduct(productID);
		StringBuilder stringBuilder = new StringBuilder();
		// Coin counts are cast to int before comparing. With 100 coins and 20 bonus the line reads
		// "<BlueCoin> x 100 (+ 20 <BonusCoins>)" followed by a newline. With no bonus, the
		// bracketed part is left out.
		if ((int)product.platinumCoinCount > 0)
		{
			stringBuilder.Append(GameData.Instance.texts["BlueCoin"]);
			stringBuilder.Append(" x ");
			stringBuilder.Append(product.platinumCoinCount.ToString());
			if ((int)product.bonusPlatinumCoinCount > 0)
			{
				stringBuilder.Append(" (+ ");
				stringBuilder.Append(product.bonusPlatinumCoinCount.ToString());
				stringBuilder.Append(" ");
				stringBuilder.Append(GameData.Instance.texts["BonusCoins"]);
				stringBuilder.Append(")");
			}
			stringBuilder.Append("\n");
		}
		// Product IDs not listed here add no item lines, so the description can be just the coin
		// line, or empty.
		switch (productID)
		{
		case "IAP10Ultimate":
			stringBuilder.Append(GameData.Instance.texts[GameData.Instance.m_dicHelmet["PaperBag"].textId]);
			stringBuilder.Append(" ");
			stringBuilder.Append(GameData.Instance.texts["Helmet"]);
			stringBuilder.Append(" x 1 \n");
			// The "#,##0" format groups thousands with the current culture's separator, e.g.
			// "10,000". This last line gets no trailing newline.
			stringBuilder.Append(10000.ToString("#,##0") + GameData.Instance.texts["Gold"]);
			break;
		case "IAP5Starter":
			stringBuilder.Append(GameData.Instance.texts[GameData.Instance.m_dicHelmet["Rookie"].textId]);
			stringBuilder.Append(" ");
			stringBuilder.Append(GameData.Instance.texts["Helmet"]);
			stringBuilder.Append(" x 1 \n");
			break;
		case "IAP2Cobra":
			stringBuilder.Append(GameData.Instance.texts[GameData.Instance.m_dicHelmet["WhiteTiger"].textId]);
			stringBuilder.Append(" ");
			stringBuilder.Append(GameData.Instance.texts["Helmet"]);
			stringBuilder.Append(" x 1 \n");
			break;
		case "IAP3Killer":
			stringBuilder.Append(GameData.Instance.texts[GameData.Instance.m_dicHelmet["KillerMask"].textId]);
			stringBuilder.Append(" ");
			stringBuilder.Append(GameData.Instance.texts["Helmet"]);
			stringBuilder.Append(" x 1 \n");
			stringBuilder.Append(GameData.Instance.texts[GameData.Instance.m_dicWeapon["KillerSaw"].upgradeList[0].nameTextId]);
			stringBuilder.Append(" x 1 \n");
			break;
		case "IAP5Diego":
			stringBuilder.Append(GameData.Instance.texts[GameData.Instance.m_dicHelmet["Asuka"].textId]);
			stringBuilder.Append(" ");
			stringBuilder.Append(GameData.Instance.texts["Helmet"]);
			stringBuilder.Append(" x 1 \n");
			stringBuilder.Append(GameData.Instance.texts[GameData.Instance.m_dicWeapon["BounceCannon"].upgradeList[0].nameTextId]);
			stringBuilder.Append(" x 1 \n");
			break;
		case "IAPUnlimitedFuel":
			stringBuilder.Append(GameData.Instance.texts["Popup_UnlimitedFuel"]);
			stringBuilder.Append(" x 1 \n");
			break;
		}
		descriptionText.text = stringBuilder.ToString();
		string countryCode = Utils.GetCountryCode();
		// Germany shows only the notice, Korea also shows the cooling-off button, and every other
		// code hides both. Each branch sets both objects so no state from an earlier Init is left
		// over.
		switch (countryCode)
		{
		case "DE":
			noticeTextObject.SetActive(true);
			coolingoffRightButtonObject.SetActive(false);
			break;
		case "KR":
			noticeTextObject.SetActive(true);
			coolingoffRightButtonObject.SetActive(true);
			break;
		default:
			noticeTextObject.SetActive(false);
			coolingoffRightButtonObject.SetActive(false);
			break;
		}
	}

	public void OnClickURLButton()
	{
		Application.OpenURL(GameData.Instance.m_etcInfo.inAppPurchaseTermsOfUseUrl);
	}

	public void OnCoolingoffRightButtonEvent()
	{
		Application.OpenURL(GameData.Instance.m_etcInfo.inAppPurchaseTermsOfUseUrl);
	}
}
