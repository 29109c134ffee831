/*
 * Shows the ultimate pack offer. Init sets the price from the in-app product and picks a banner
 * sprite by the game's language. Confirming starts the purchase of that same product. A
 * do-not-show-today toggle appears only when Init gets ShowToggle. It mirrors and writes a per-day
 * flag stored under the UltimatePackPopup key. The validation methods log a warning for each
 * unassigned language sprite.
 */
using UnityEngine;

// Main Menu -> UltimatePopupPanel
public class UltimatePackPopupPanel : BasePopup
{
	/// <summary>
	/// One banner sprite per supported language; SelectSprite picks one, and English also serves as
	/// the fallback.
	/// </summary>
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

	public UnityEngine.UI.Image bannerImage;
	public UnityEngine.UI.Text priceText;

	public UnityEngine.UI.Toggle doNotShowTodayToggle;

	/// <summary>
	/// Product fetched in Init by its product id; its price text is copied to the price label.
	/// </summary>
	ProductInfo ultimatePackProduct;

	/// <summary>
	/// Logs a warning for each banner sprite left unassigned. It neither stops the popup nor fills
	/// in a missing sprite.
	/// </summary>
	void Validate()
	{
        if (englishSprite == null)
        {
            Debug.LogWarning("Must : englishSprite != null");
        }

        if (koreanSprite == null)
        {
            Debug.LogWarning("Must : koreanSprite != null");
        }

        if (japaneseSprite == null)
        {
            Debug.LogWarning("Must : japaneseSprite != null");
        }

        if (chineseSprite == null)
        {
            Debug.LogWarning("Must : chineseSprite != null");
        }

        if (chineseTraditionalSprite == null)
        {
            Debug.LogWarning("Must : chineseTraditionalSprite != null");
        }

        if (frenchSprite == null)
        {
            Debug.LogWarning("Must : frenchSprite != null");
        }

        if (italianSprite == null)
        {
            Debug.LogWarning("Must : italianSprite != null");
        }

        if (germanSprite == null)
        {
            Debug.LogWarning("Must : germanSprite != null");
        }

        if (spanishSprite == null)
        {
            Debug.LogWarning("Must : spanishSprite != null");
        }

        if (portugueseSprite == null)
        {
            Debug.LogWarning("Must : portugueseSprite != null");
        }
    }

    /// <summary>
    /// Stops any pending Invoke calls on this component when the popup is disabled.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }

    void OnEnable()
    {
        // If the toggle already matches the CanShowPopupToday result, it is flipped. After this, a
        // present toggle always holds the opposite of that result. A missing toggle is skipped.
        var doNotShowToday = Utils.CanShowPopupToday("UltimatePackPopup");
        if (doNotShowTodayToggle != null && doNotShowTodayToggle.isOn == doNotShowToday)
        {
            doNotShowTodayToggle.isOn = !doNotShowToday;
        }
    }

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
        // The toggle is shown only when the first value is exactly ShowToggle. A missing first
        // value throws here.
        doNotShowTodayToggle.gameObject.SetActive(values[0] == "ShowToggle");

        // The product id string here must match the one used for the purchase in OnConfirmEvent.
        ultimatePackProduct = GlobalUi.Instance.unityInAppPurchasing.GetProduct("IAP10Ultimate");
        priceText.text = ultimatePackProduct.priceText;

        SelectSprite();
	}

	/// <summary>
	/// Any language not listed, or one with no case of its own, falls back to the English banner.
	/// </summary>
	void SelectSprite()
	{
        switch (Global.Instance.language)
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
	/// Saves the toggle's current state for today under the same key that OnEnable reads.
	/// </summary>
	public void OnToogleDoNotShowToday()
	{
		Utils.SetDoNotShowPopupToday("UltimatePackPopup", doNotShowTodayToggle.isOn);
	}


    /// <summary>
    /// Saves the toggle state under the same key as OnToogleDoNotShowToday.
    /// </summary>
    public void OnToogleDoNotShowToday2()
    {
        Utils.SetDoNotShowPopupToday("UltimatePackPopup", doNotShowTodayToggle.isOn);
    }
    public void SuccessPurchase()
    {

    }
    /// <summary>
    /// Same sync as OnEnable: the toggle ends up holding the opposite of the CanShowPopupToday
    /// result.
    /// </summary>
    void RefreshDoNotShowTodayToggle()
    {
        var doNotShowToday = Utils.CanShowPopupToday("UltimatePackPopup");
        if (doNotShowTodayToggle != null && doNotShowTodayToggle.isOn == doNotShowToday)
        {
            doNotShowTodayToggle.isOn = !doNotShowToday;
        }
    }
    /// <summary>
    /// Cancels every pending Invoke on this component, as OnDisable does.
    /// </summary>
    void CancelAllInvokes()
    {
        CancelInvoke();
    }

    public override void OnConfirmEvent()
    {
        // The base confirm runs before the purchase request is sent. SuccessPurchase is passed as
        // the success callback.
        base.OnConfirmEvent();

        //결제
        GlobalUi.Instance.unityInAppPurchasing.PurchaseProduct("IAP10Ultimate",
        SuccessPurchase, null);
    }
    /// <summary>
    /// Logs the same per-sprite warnings as Validate for any banner sprite that is unassigned.
    /// </summary>
    void Validate2()
    {
        if (englishSprite == null)
        {
            Debug.LogWarning("Must : englishSprite != null");
        }

        if (koreanSprite == null)
        {
            Debug.LogWarning("Must : koreanSprite != null");
        }

        if (japaneseSprite == null)
        {
            Debug.LogWarning("Must : japaneseSprite != null");
        }

        if (chineseSprite == null)
        {
            Debug.LogWarning("Must : chineseSprite != null");
        }

        if (chineseTraditionalSprite == null)
        {
            Debug.LogWarning("Must : chineseTraditionalSprite != null");
        }

        if (frenchSprite == null)
        {
            Debug.LogWarning("Must : frenchSprite != null");
        }

        if (italianSprite == null)
        {
            Debug.LogWarning("Must : italianSprite != null");
        }

        if (germanSprite == null)
        {
            Debug.LogWarning("Must : germanSprite != null");
        }

        if (spanishSprite == null)
        {
            Debug.LogWarning("Must : spanishSprite != null");
        }

        if (portugueseSprite == null)
        {
            Debug.LogWarning("Must : portugueseSprite != null");
        }
    }
    public void OnPurchaseFinished()
    {

    }
}
