/*
 * Builds the description for a purchase popup. It reads a product id from values[0], chooses
 * localized title text for a set of named pack ids, and for any other id composes coin-count text
 * from the product's info. It then inserts that text into the "Popup_ParentAgree_Description"
 * template.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParentAgreePopupPanel : BasePopup
{
    public Text descriptionText;

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        // Runs first, before the description text is built.
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        string productId = values[0];
        // The product is looked up for every id, but only the default branch reads it.
        ProductInfo productInfo = GlobalUi.Instance.unityInAppPurchasing.GetProduct(productId);
        string coinText = string.Empty;
        switch (productId)
        {
            case "IAP10Ultimate":
                coinText = GameData.Instance.texts["Popup_UltimatePackTitleInShop"];
                break;

            case "IAP5Starter":
                coinText = GameData.Instance.texts["Popup_RookiePackTitleInShop"];
                break;

            case "IAP2Cobra":
                coinText = GameData.Instance.texts["Popup_CobraPackTitleInShop"];
                break;

            case "IAP3Killer":
                coinText = GameData.Instance.texts["Popup_KillerPackTitleInShop"];
                break;

            case "IAP5Diego":
                coinText = GameData.Instance.texts["Popup_DiegoPackTitleInShop"];
                break;

            case "IAPUnlimitedFuel":
                coinText = GameData.Instance.texts["Popup_UnlimitedFuel"];
                break;

            default:
                // For example, with 100 platinum coins and a bonus of 20, this gives "100 <Coin> +
                // 20 <BonusCoins>", with localized words in the brackets. With a bonus of 0, only
                // the first part remains.
                coinText = productInfo.platinumCoinCount.ToString() + " " + GameData.Instance.texts["Coin"];

                if (productInfo.bonusPlatinumCoinCount > 0)
                    coinText += " + " + productInfo.bonusPlatinumCoinCount.ToString() + " " + GameData.Instance.texts["BonusCoins"];
                break;
        }

        // The same text is passed for all five format arguments, so the template can use any of
        // {0} to {4}.
        descriptionText.text = string.Format(GameData.Instance.texts["Popup_ParentAgree_Description"], coinText, coinText, coinText, coinText, coinText);
    }
}
