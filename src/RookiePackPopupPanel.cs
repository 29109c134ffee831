/*
 * Shows a purchase offer popup for the in-app product keyed "IAP5Starter". Init reads the
 * product's price text, picks a banner sprite for the current language and shows or hides the
 * don't-show-today toggle. OnEnable syncs that toggle with the saved daily flag and starts a
 * countdown refresh every half second, which OnDisable cancels. Confirming starts the purchase
 * through the shared in-app purchasing object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RookiePackPopupPanel : BasePopup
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

    public Text timerText;

    public Toggle doNotShowTodayToggle;

    ProductInfo productInfo;

    /// <summary>
    /// Logs one warning for each unassigned language sprite and keeps going, so a missing sprite
    /// shows up in the console instead of halting.
    /// </summary>
    private void Validate()
    {
        if (englishSprite == null) Debug.LogWarning("Must : englishSprite != null");
        if (koreanSprite == null) Debug.LogWarning("Must : koreanSprite != null");
        if (japaneseSprite == null) Debug.LogWarning("Must : japaneseSprite != null");
        if (chineseSprite == null) Debug.LogWarning("Must : chineseSprite != null");
        if (chineseTraditionalSprite == null) Debug.LogWarning("Must : chineseTraditionalSprite != null");
        if (frenchSprite == null) Debug.LogWarning("Must : frenchSprite != null");
        if (italianSprite == null) Debug.LogWarning("Must : italianSprite != null");
        if (germanSprite == null) Debug.LogWarning("Must : germanSprite != null");
        if (spanishSprite == null) Debug.LogWarning("Must : spanishSprite != null");
        if (portugueseSprite == null) Debug.LogWarning("Must : portugueseSprite != null");
    }

    private void SelectSprite()
    {
        SystemLanguage lang = Global.Instance.language;

        // Languages not listed here, for example Russian, fall through to the English banner.
        if (lang == SystemLanguage.French) bannerImage.sprite = frenchSprite;
        else if (lang == SystemLanguage.German) bannerImage.sprite = germanSprite;
        else if (lang == SystemLanguage.English) bannerImage.sprite = englishSprite;
        else if (lang == SystemLanguage.Korean) bannerImage.sprite = koreanSprite;
        else if (lang == SystemLanguage.Japanese) bannerImage.sprite = japaneseSprite;
        else if (lang == SystemLanguage.Chinese) bannerImage.sprite = chineseSprite;
        else if (lang == SystemLanguage.ChineseTraditional) bannerImage.sprite = chineseTraditionalSprite;
        else if (lang == SystemLanguage.Spanish) bannerImage.sprite = spanishSprite;
        else if(lang == SystemLanguage.Italian) bannerImage.sprite = italianSprite;
        else if(lang == SystemLanguage.Portuguese) bannerImage.sprite = portugueseSprite;
        else bannerImage.sprite = englishSprite;
    }

    void OnDisable()
    {
        // Pairs with the InvokeRepeating in OnEnable, so repeating refreshes do not pile up across
        // enable and disable cycles.
        CancelInvoke();
    }

    void OnEnable()
    {
        bool canShow = Utils.CanShowPopupToday("RookiePackPopup");
        if (doNotShowTodayToggle != null)
        {
            // The toggle means "don't show", so it must be the inverse of canShow. It is written
            // only when the two disagree, for example when canShow is true and isOn is true, isOn
            // becomes false.
            if (doNotShowTodayToggle.isOn == canShow)
            {
                doNotShowTodayToggle.isOn = !canShow;
            }
        }

        // Fills the text at once, because the first repeating call only arrives after 0.5 seconds.
        RefreshTimerText();
        InvokeRepeating("RefreshTimerText", 0.5f, 0.5f);
    }

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
    {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
        // Expects at least one value, so an empty values array throws here. The toggle is shown
        // only when the first value is exactly "ShowToggle".
        doNotShowTodayToggle.gameObject.SetActive(values[0] == "ShowToggle");

        productInfo = GlobalUi.Instance.unityInAppPurchasing.GetProduct("IAP5Starter");
        priceText.text = productInfo.priceText;

        SelectSprite();
    }

    public void OnToogleDoNotShowToday()
    {
        // Uses the same key that OnEnable checks, so the stored choice decides the toggle state
        // the next time the popup opens.
        Utils.SetDoNotShowPopupToday("RookiePackPopup", doNotShowTodayToggle.isOn);
    }

    void RefreshTimerText()
    {
        System.TimeSpan resetTime = Utils.GetRemainTime(Global.Instance.rookiePackStartTime, GameData.Instance.m_etcInfo.rookiePackPeriod);
        // The cast drops fractions, so 0.7 seconds left becomes 0 and shows "00:00:00", as does
        // any negative span after the period ends.
        if ((int)resetTime.TotalSeconds <= 0)
        {
            timerText.text = "00:00:00";
        }
        else
        {
            timerText.text = Utils.TimeSpanToStringHHMMSS(resetTime);
        }
    }

    public override void OnConfirmEvent()
    {
        base.OnConfirmEvent();

        // Passes null for the second callback. SuccessPurchase is the only handler given.
        GlobalUi.Instance.unityInAppPurchasing.PurchaseProduct(
            "IAP5Starter",
            new UnityInAppPurchasing.PurchaseSuccessEvent(SuccessPurchase),
            null);
    }

    public void SuccessPurchase()
    {
    }
}
