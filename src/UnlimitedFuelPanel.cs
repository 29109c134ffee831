/*
 * Purchase panel for unlimited fuel: each time it is enabled, it shows a sold-out overlay and
 * stops taking clicks if the player already has unlimited fuel, then refreshes its texts from the
 * store product.
 */
using CP;
using UnityEngine;

public class UnlimitedFuelPanel : PurchaseCoinPanel
{
	public GameObject soldOutObject;

	private CanvasGroup canvasGroup;

	protected override void OnEnable()
	{
		if (Global.Instance.IsUnlimitedFuel())
		{
			soldOutObject.SetActive(true);
			canvasGroup.blocksRaycasts = false;
		}
		else
		{
			soldOutObject.SetActive(false);
			canvasGroup.blocksRaycasts = true;
		}
		ResetText();
	}

	protected override void Awake()
	{
		base.Awake();
		// Unity runs Awake before OnEnable, so canvasGroup is cached before OnEnable uses it.
		canvasGroup = GetComponent<CanvasGroup>();
	}

	protected override void ResetText()
	{
		coinText.text = GameData.Instance.texts["Popup_UnlimitedFuel"];
		// With no product id, the price and bonus texts keep their previous values.
		if (!string.IsNullOrEmpty(UnityProductId))
		{
			m_productInfo = GlobalUi.Instance.unityInAppPurchasing.GetProduct(UnityProductId);
			cashPriceText.text = m_productInfo.priceText;
			// A count of 0 or less gives an empty bonus line. Otherwise the line reads "+ ", then
			// the count, then the localized coin word.
			bonusCoinText.text = (((int)m_productInfo.platinumCoinCount > 0) ? ("+ " + m_productInfo.platinumCoinCount.ToString() + " " + GameData.Instance.texts["Coin"]) : string.Empty);
		}
	}
}
