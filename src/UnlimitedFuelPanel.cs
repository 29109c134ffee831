using CP;
using UnityEngine;

/// <summary>
/// Shop entry for unlimited fuel; once owned it shows the sold-out overlay and stops taking clicks.
/// </summary>
public class UnlimitedFuelPanel : PurchaseCoinPanel
{
	public GameObject soldOutObject;

	private CanvasGroup canvasGroup;

	/// <summary>
	/// Re-checked on every enable, so the sold-out state shows as soon as the panel is reopened
	/// after purchase.
	/// </summary>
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
		canvasGroup = GetComponent<CanvasGroup>();
	}

	protected override void ResetText()
	{
		coinText.text = GameData.Instance.AAAAAAAAAAAAAAAAAAAAAiu["Popup_UnlimitedFuel"];
		if (!string.IsNullOrEmpty(AAAAAAAAAAAAAAAAln))
		{
			AAAAAAAAAAAAAAAAAAAAlv = GlobalUi.Instance.unityInAppPurchasing.GetProduct(AAAAAAAAAAAAAAAAln);
			cashPriceText.text = AAAAAAAAAAAAAAAAAAAAlv.priceText;
			// The bonus line stays empty when the product gives no coins, e.g. count 0 shows
			// nothing, 50 shows "+ 50 Coin".
			bonusCoinText.text = (((int)AAAAAAAAAAAAAAAAAAAAlv.platinumCoinCount > 0) ? ("+ " + AAAAAAAAAAAAAAAAAAAAlv.platinumCoinCount.ToString() + " " + GameData.Instance.AAAAAAAAAAAAAAAAAAAAAiu["Coin"]) : string.Empty);
		}
	}
}
