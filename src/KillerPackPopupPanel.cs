/*
 * Offers the "IAP3Killer" in-app purchase. Init shows the product's price and a banner chosen by
 * Global.Instance.language. It also shows or hides the "do not show today" toggle, whose state is
 * stored under the key "KillerPackPopup". Confirming starts the purchase through
 * GlobalUi.Instance.unityInAppPurchasing.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class KillerPackPopupPanel : BasePopup
{
    public Sprite englishSprite;
    public Sprite koreanSprite;
    public Sprite japaneseSprite;
    public Sprite chineseSprite;
    public Sprite chineseTraditionalSprite;
    public Sprite frenchSprite;
    public Sprite italianSprite;
    public Sprite germanSprite;
    public Sprite spanishSprite;
    public Sprite portugueseSprite;

    public Image bannerImage;
    public Text priceText;

    public Toggle doNotShowTodayToggle;

    ProductInfo product;

    /// <summary>
    /// The toggle is on when the popup should stay hidden today. For example, when
    /// CanShowPopupToday returns true, isOn is set to false. It is written only when it disagrees
    /// with the stored state.
    /// </summary>
    private void OnEnable()
    {
        bool isShow = Utils.CanShowPopupToday("KillerPackPopup");
        if (doNotShowTodayToggle != null && doNotShowTodayToggle.isOn == isShow)
        {
            doNotShowTodayToggle.isOn = !isShow;
        }
    }

    void OnDisable()
    {
        // Cancels any Invoke calls still pending on this component when the popup is hidden.
        CancelInvoke();
    }

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        //show check buutton
        doNotShowTodayToggle.gameObject.SetActive(values[0] == "ShowToggle" ? true : false);

        // The price shown is the priceText of the product returned for "IAP3Killer".
        product = GlobalUi.Instance.unityInAppPurchasing.GetProduct("IAP3Killer");
        priceText.text = product.priceText;
        SelectSprite();
    }

    public void OnToogleDoNotShowToday()
    {
        Utils.SetDoNotShowPopupToday("KillerPackPopup", doNotShowTodayToggle.isOn);
    }

    /// <summary>
    /// Any language without its own case falls back to the English banner. For example,
    /// SystemLanguage.Russian hits the default branch.
    /// </summary>
    private void SelectSprite()
    {
        SystemLanguage language = Global.Instance.language;
        switch (language)
        {
            case SystemLanguage.English:
                bannerImage.sprite = englishSprite;
                break;
            case SystemLanguage.Korean:
                bannerImage.sprite = koreanSprite;
                break;
            case SystemLanguage.Japanese:
                bannerImage.sprite = japaneseSprite;
                break;
            case SystemLanguage.Chinese:
                bannerImage.sprite = chineseSprite;
                break;
            case SystemLanguage.ChineseTraditional:
                bannerImage.sprite = chineseTraditionalSprite;
                break;
            case SystemLanguage.French:
                bannerImage.sprite = frenchSprite;
                break;
            case SystemLanguage.Italian:
                bannerImage.sprite = italianSprite;
                break;
            case SystemLanguage.German:
                bannerImage.sprite = germanSprite;
                break;
            case SystemLanguage.Spanish:
                bannerImage.sprite = spanishSprite;
                break;
            case SystemLanguage.Portuguese:
                bannerImage.sprite = portugueseSprite;
                break;
            default:
                bannerImage.sprite = englishSprite;
                break;
        }
    }

    /// <summary>
    /// Logs one warning for each of the ten language sprites left unassigned. Any of them left null
    /// would make SelectSprite put no image on the banner.
    /// </summary>
    void Validate()
    {
        if (englishSprite == null)
            Debug.LogWarning("Must : englishSprite != null");
        if (koreanSprite == null)
            Debug.LogWarning("Must : koreanSprite != null");
        if (japaneseSprite == null)
            Debug.LogWarning("Must : japaneseSprite != null");
        if (chineseSprite == null)
            Debug.LogWarning("Must : chineseSprite != null");
        if (chineseTraditionalSprite == null)
            Debug.LogWarning("Must : chineseTraditionalSprite != null");
        if (frenchSprite == null)
            Debug.LogWarning("Must : frenchSprite != null");
        if (italianSprite == null)
            Debug.LogWarning("Must : italianSprite != null");
        if (germanSprite == null)
            Debug.LogWarning("Must : germanSprite != null");
        if (spanishSprite == null)
            Debug.LogWarning("Must : spanishSprite != null");
        if (portugueseSprite == null)
            Debug.LogWarning("Must : portugueseSprite != null");
    }

    public override void OnConfirmEvent()
	{
		// Runs the base confirm handling first, then requests the purchase with SuccessPurchase as
		// the success callback and null as the third argument.
		base.OnConfirmEvent();

		GlobalUi.Instance.unityInAppPurchasing
            .PurchaseProduct("IAP3Killer", SuccessPurchase, null);
	}

    public void SuccessPurchase()
    {
    }
}
