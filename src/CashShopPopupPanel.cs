/*
 * Builds and shows the cash shop's purchase buttons. Load makes one button per store product,
 * picking a prefab by product key, and places each under the item group. Init calls Load only
 * while the group is empty, so the buttons are built once and reused when the popup opens again.
 * On every Init, the first six children are shown or hidden by Global's pack checks. A country
 * check then shows either the legal-notice button or the promotion bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashShopPopupPanel : BasePopup
{
	public GameObject ultimatePackButtonPrefab;
    public GameObject rookiePackButtonPrefab;
    public GameObject cobraPackButtonPrefab;
	public GameObject killerPackButtonPrefab;
	public GameObject diegoPackButtonPrefab;
	public GameObject unlimitedFuelButtonPrefab;

	public GameObject purchaseCoinButtonPrefab;
	public GameObject purchaseItemGroupObject;
	public GameObject commercialLawButtonObject;
	public GameObject promotionBarObject;
	public Text promotionText;

	/// <summary>
	/// Android opens the Android legal-notice URL, and every other platform, the editor included,
	/// opens the iOS one.
	/// </summary>
	public void OnCommercialLawButtonEvent()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(GameData.Instance.m_etcInfo.commercialLawUrlAndroid);
        }
        else
        {
            Application.OpenURL(GameData.Instance.m_etcInfo.commercialLawUrlIos);
        }
    }

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

		promotionText.text = GameData.Instance.texts["CoinShopUI_Promotion"];

        // Buttons stay under the group between openings, so a non-empty group means Load already
        // ran and must not add duplicates.
        if (purchaseItemGroupObject.transform.childCount == 0)
        {
            Load();
        }

        // These fixed indices assume the first six products came back from GetProducts in the
        // order ultimate, diego, starter, cobra, killer, unlimited fuel. With fewer than six
        // children GetChild throws.
        purchaseItemGroupObject.transform.GetChild(0).gameObject.SetActive(Global.Instance.CanShowUltimatePack());
        purchaseItemGroupObject.transform.GetChild(1).gameObject.SetActive(Global.Instance.CanShowDiegoPack());
        purchaseItemGroupObject.transform.GetChild(2).gameObject.SetActive(Global.Instance.CanShowRookiePack());
        purchaseItemGroupObject.transform.GetChild(3).gameObject.SetActive(Global.Instance.CanShowCobraPack());
        purchaseItemGroupObject.transform.GetChild(4).gameObject.SetActive(Global.Instance.CanShowKillerPack());
        // The unlimited fuel button stays hidden once the player owns unlimited fuel.
        purchaseItemGroupObject.transform.GetChild(5).gameObject.SetActive(!Global.Instance.IsUnlimitedFuel());

        commercialLawButtonObject.SetActive(Utils.GetCountryCode() == "JP");
        // Reads the state set on the line above, so the promotion bar is shown exactly when the
        // legal-notice button is hidden, as it is outside JP.
        promotionBarObject.SetActive(!commercialLawButtonObject.activeSelf);
    }

	public void Load()
	{
        foreach (var product in GlobalUi.Instance.unityInAppPurchasing.GetProducts())
        {
            GameObject iapItemObject;

            // The ultimate pack uses the same PurchaseCoinPanel component as plain coin products,
            // only with its own prefab.
            switch (product.Key)
            {
                case "IAP10Ultimate":
                    iapItemObject = Instantiate(ultimatePackButtonPrefab);
                    PurchaseCoinPanel iap10Button = iapItemObject.GetComponent<PurchaseCoinPanel>();
                    iap10Button.Init(product.Key, this);
                    break;
                case "IAP5Diego":
                    iapItemObject = Instantiate(diegoPackButtonPrefab);
                    DiegoPackPanel iapDiegoButton = iapItemObject.GetComponent<DiegoPackPanel>();
                    iapDiegoButton.Init(product.Key, this);
                    break;
                case "IAP5Starter":
                    iapItemObject = Instantiate(rookiePackButtonPrefab);
                    RookiePackPanel iapRookieButton = iapItemObject.GetComponent<RookiePackPanel>();
                    iapRookieButton.Init(product.Key, this);
                    break;
                case "IAP2Cobra":
                    iapItemObject = Instantiate(cobraPackButtonPrefab);
                    CobraPackPanel iapCobraButton = iapItemObject.GetComponent<CobraPackPanel>();
                    iapCobraButton.Init(product.Key, this);
                    break;
                case "IAP3Killer":
                    iapItemObject = Instantiate(killerPackButtonPrefab);
                    KillerPackPanel iapKillerButton = iapItemObject.GetComponent<KillerPackPanel>();
                    iapKillerButton.Init(product.Key, this);
                    break;
                case "IAPUnlimitedFuel":
                    iapItemObject = Instantiate(unlimitedFuelButtonPrefab);
                    UnlimitedFuelPanel iapUnlimitedButton = iapItemObject.GetComponent<UnlimitedFuelPanel>();
                    iapUnlimitedButton.Init(product.Key, this);
                    break;
                // Any key not listed above, such as a coin bundle, gets the generic coin button.
                default:
                    iapItemObject = Instantiate(purchaseCoinButtonPrefab);
                    PurchaseCoinPanel iapButton = iapItemObject.GetComponent<PurchaseCoinPanel>();
                    iapButton.Init(product.Key, this);
                    break;
            }

            // Passing false keeps the prefab's local layout instead of its world position. The
            // sibling order follows the enumeration order that Init's indices rely on.
            iapItemObject.transform.SetParent(purchaseItemGroupObject.transform, false);
        }
    }
}
