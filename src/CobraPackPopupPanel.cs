/*
 * Promotes the IAP2Cobra pack. It shows a banner for the game language, the store price, a
 * countdown and an optional "do not show today" toggle. While enabled, the countdown refreshes
 * every half second until disabled. Confirming closes the popup through the base class and then
 * starts the purchase, whose success callback SuccessPurchase has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class CobraPackPopupPanel : BasePopup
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

	private ProductInfo productInfo;

	private void OnEnable()
    {
        bool canShowToday = Utils.CanShowPopupToday("CobraPackPopup");

        // The toggle is on exactly when the popup is suppressed for today, and it is assigned only
        // when it disagrees with that.
        if (doNotShowTodayToggle != null && doNotShowTodayToggle.isOn == canShowToday)
        {
            doNotShowTodayToggle.isOn = !canShowToday;
        }

        // The immediate refresh fills the timer before the first repeat, which comes 0.5 seconds
        // later.
        RefreshTimerText();

        // The repeat is looked up by method name, so renaming RefreshTimerText stops it. OnDisable
        // cancels it, and each OnEnable starts a new one.
        InvokeRepeating("RefreshTimerText", 0.5f, 0.5f);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    void RefreshTimerText()
    {
        System.TimeSpan remainTimeSpan = Utils.GetRemainTime(Global.Instance.cobraPackStartTime, GameData.Instance.m_etcInfo.cobraPackPeriod);
        // The cast truncates, so 0.7 seconds left becomes 0 and shows "00:00:00", as does any time
        // past the end.
        if ((int)remainTimeSpan.TotalSeconds <= 0)
        {
            timerText.text = "00:00:00";
        }
        else
        {
            timerText.text = Utils.TimeSpanToStringHHMMSS(remainTimeSpan);
        }
    }

    public void OnToogleDoNotShowToday()
    {
        Utils.SetDoNotShowPopupToday("CobraPackPopup", doNotShowTodayToggle.isOn);
    }

    /// <summary>
	/// 스프라이트를 변경하는 함수
	/// </summary>
	void SelectSprite()
	{
        switch (Global.Instance.language)
        {
            case SystemLanguage.Korean:
                bannerImage.sprite = koreanSprite;
                break;
            case SystemLanguage.Japanese:
                bannerImage.sprite = japaneseSprite;
                break;
            case SystemLanguage.Italian:
                bannerImage.sprite = italianSprite;
                break;
            case SystemLanguage.French:
                bannerImage.sprite = frenchSprite;
                break;
            case SystemLanguage.German:
                bannerImage.sprite = germanSprite;
                break;
            case SystemLanguage.Portuguese:
                bannerImage.sprite = portugueseSprite;
                break;
            default:
                // Languages missing from both switches fall through to the English banner.
                switch (Global.Instance.language)
                {
                    // 영어
                    case SystemLanguage.English:
                        bannerImage.sprite = englishSprite;
                        break;
                    case SystemLanguage.Chinese:
                        bannerImage.sprite = chineseSprite;
                        break;
                    case SystemLanguage.ChineseTraditional:
                        bannerImage.sprite = chineseTraditionalSprite;
                        break;
                    case SystemLanguage.Spanish:
                        bannerImage.sprite = spanishSprite;
                        break;
                    default:
                        bannerImage.sprite = englishSprite;
                        break;
                }
                break;
        }
    }

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values)
	{
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
		// values[0] is required. Only "ShowToggle" shows the toggle.
		doNotShowTodayToggle.gameObject.SetActive(values[0] == "ShowToggle");

		productInfo = GlobalUi.Instance.unityInAppPurchasing.GetProduct("IAP2Cobra");
		priceText.text = productInfo.priceText;

		SelectSprite();
	}

    public override void OnConfirmEvent()
    {
        base.OnConfirmEvent();

        // The purchase starts after the base confirm has run.
        GlobalUi.Instance.unityInAppPurchasing.PurchaseProduct("IAP2Cobra", SuccessPurchase, null);
    }

    public void SuccessPurchase()
	{
	}
}
