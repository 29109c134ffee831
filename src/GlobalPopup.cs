/*
 * Routes requests to show popups into two PopupController queues. Each Show method puts a
 * serialized panel, an array of string arguments and optional confirm and cancel callbacks into a
 * PopupInfo. Thirteen of them pass it to upperPopupController; the cash shop and joystick setting
 * panels go to lowerPopupController instead. The two loading panels skip the controllers: they are
 * switched on and off directly, and the panel's own Init runs each time one is shown. OnEnable
 * calls Init, which initializes both controllers, so both controller references must be assigned
 * before the component is enabled.
 */
using UnityEngine;

public class GlobalPopup : MonoBehaviour
{
    [Space, Header("Popup Conrollers")]
    public PopupController lowerPopupController;
    public PopupController upperPopupController;

    [Header("Upper Popups"), Space]
    public RookiePackPopupPanel rookiePackPopupPanel;
    public CobraPackPopupPanel cobraPackPopupPanel;
    public KillerPackPopupPanel killerPackPopupPanel;
    public DiegoPackPopupPanel diegoPackPopupPanel;
    public UltimatePackPopupPanel ultimatePackPopupPanel;
    public NormalPopupPanel systemPopupPanel;
    public PlatinumCoinPopupPanel platinumCoinPopupPanel;
    public RatingPopupPanel ratingPopupPanel;
    public LoadingPopupPanel loadingPopup;
    public LoadingPopupPanel backgroundLoading;
    public CheckAgePopupPanel checkAgePopupPanel;
    public ConfirmAgePopupPanel confirmAgePopupPanel;
    public ParentAgreePopupPanel parentAgreePopupPanel;
    public PurchaseProductPopupPanel purchaseProductPopupPanel;
    public ConfirmPurchasePopupPanel confirmPurchasePopupPanel;

    [Header("Lower Popups"), Space]
    public CashShopPopupPanel cashShopPopupPanel;
    public JoystickSettingPopupPanel joystickSettingPopupPanel;

    /// <summary>
    /// The boolean reaches the panel as a single string, "ShowToggle" or "NotShowToggle". The
    /// Cobra, Killer, Diego and Ultimate pack methods repeat the same encoding, so changing the
    /// accepted strings means changing all five methods.
    /// </summary>
    public void ShowRookiePackPopupPanel(bool showDoNotShowToday, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var doNotShowToday = showDoNotShowToday ? "ShowToggle" : "NotShowToggle";
        var popup = new PopupInfo(rookiePackPopupPanel, new[] { doNotShowToday }, confirmCallbackFunction, cancelCallbackFunction);

        upperPopupController.AddPopup(popup);
    }

    /// <summary>
    /// The message text comes first and the layout second, so the panel receives { text, "Single" }
    /// or { text, "Double" }. If isSingleButton is left at its default of false, the two-button
    /// layout is used.
    /// </summary>
    public void ShowSystemPopupPanel(string text, bool isSingleButton = false,
        BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var popupType = isSingleButton ? "Single" : "Double";
        var popup = new PopupInfo(systemPopupPanel, new[] { text, popupType }, confirmCallbackFunction, cancelCallbackFunction);

        upperPopupController.AddPopup(popup);
    }

    /// <summary>
    /// Runs on every enable, not just the first, so both controllers are reinitialized each time
    /// this object is reactivated.
    /// </summary>
    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// The product id is the only argument and is passed to the panel unchanged.
    /// </summary>
    public void ShowParentAgreePopupPanel(string unityProductId, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var popup = new PopupInfo(parentAgreePopupPanel, new[] { unityProductId }, confirmCallbackFunction, cancelCallbackFunction);
        upperPopupController.AddPopup(popup);
    }

    public void ShowKillerPackPopupPanel(bool showDoNotShowToday, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var doNotShowToday = showDoNotShowToday ? "ShowToggle" : "NotShowToggle";
        var popup = new PopupInfo(killerPackPopupPanel, new[] { doNotShowToday }, confirmCallbackFunction, cancelCallbackFunction);

        upperPopupController.AddPopup(popup);
    }

    public void ShowCheckAgePopupPanel(BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        // Panels that take no arguments still get an empty array rather than null.
        var popup = new PopupInfo(checkAgePopupPanel, new string[] { }, confirmCallbackFunction, cancelCallbackFunction);
        upperPopupController.AddPopup(popup);
    }

    /// <summary>
    /// Only a confirm callback can be supplied; the cancel slot of the PopupInfo is always null for
    /// this panel.
    /// </summary>
    public void ShowPlatinumCoinPopupPanel(string unityProductId, BasePopup.OnConfirmCallbackEvent callbackFunction = null)
    {
        var popup = new PopupInfo(platinumCoinPopupPanel, new[] { unityProductId }, callbackFunction, null);
        upperPopupController.AddPopup(popup);
    }

    /// <summary>
    /// Initializes the lower controller before the upper one. It is public, so a caller can run it
    /// in addition to the call from OnEnable.
    /// </summary>
    public void Init()
    {
        lowerPopupController.Init();
        upperPopupController.Init();
    }

    public void ShowUltimatePackPopupPanel(bool showDoNotShowToday, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var doNotShowToday = showDoNotShowToday ? "ShowToggle" : "NotShowToggle";
        var popup = new PopupInfo(ultimatePackPopupPanel, new[] { doNotShowToday }, confirmCallbackFunction, cancelCallbackFunction);

        upperPopupController.AddPopup(popup);
    }

    public void ShowConfirmAgePopupPanel(BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var popup = new PopupInfo(confirmAgePopupPanel, new string[] { }, confirmCallbackFunction, cancelCallbackFunction);
        upperPopupController.AddPopup(popup);
    }

    public void ShowPurchaseProductPopupPanel(string unityProductId, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var popup = new PopupInfo(purchaseProductPopupPanel, new[] { unityProductId }, confirmCallbackFunction, cancelCallbackFunction);
        upperPopupController.AddPopup(popup);
    }

    public void ShowCobraPackPopupPanel(bool showDoNotShowToday, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var doNotShowToday = showDoNotShowToday ? "ShowToggle" : "NotShowToggle";
        var popup = new PopupInfo(cobraPackPopupPanel, new[] { doNotShowToday }, confirmCallbackFunction, cancelCallbackFunction);

        upperPopupController.AddPopup(popup);
    }

    public void ShowConfirmPurchasePopupPanel(string unityProductId, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var popup = new PopupInfo(confirmPurchasePopupPanel, new[] { unityProductId }, confirmCallbackFunction, cancelCallbackFunction);
        upperPopupController.AddPopup(popup);
    }

    public void ShowCashShopPopupPanel(BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var popup = new PopupInfo(cashShopPopupPanel, new string[] { }, confirmCallbackFunction, cancelCallbackFunction);
        // Queued on the lower controller, unlike the pack, age, purchase, rating and system
        // popups.
        lowerPopupController.AddPopup(popup);
    }

    public void ShowJoystickSettingPopupPanel(BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var popup = new PopupInfo(joystickSettingPopupPanel, new string[] { }, confirmCallbackFunction, cancelCallbackFunction);
        lowerPopupController.AddPopup(popup);
    }

    /// <summary>
    /// Does nothing if the panel's GameObject is already active, so a second call while it is
    /// showing keeps the first call's text, timeout and callback. Otherwise the object is activated
    /// before Init runs. autoCloseTime is formatted with the current culture, so 2.5f becomes "2.5"
    /// or "2,5", and the default 0 becomes "0".
    /// </summary>
    public void ShowLoadingPopup(string text, float autoCloseTime = 0, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null)
    {
        if (loadingPopup.gameObject.activeSelf == true)
            return;

        loadingPopup.gameObject.SetActive(true);
        loadingPopup.Init(confirmCallbackFunction, null, new[] { text, autoCloseTime.ToString() });
    }
    	/// <summary>
    	/// Only deactivates the GameObject; any other teardown depends on how the panel reacts to
    	/// being disabled. Calling this while the panel is hidden does nothing.
    	/// </summary>
    	public void CloseLoadingPopup()
{
if (loadingPopup.gameObject.activeSelf == false)
return;

loadingPopup.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Uses the same active-object guard as ShowLoadingPopup but passes no callbacks, and
	/// string.Empty takes the place of the text. The panel therefore receives { string.Empty,
	/// autoCloseTime as a string } on the backgroundLoading field.
	/// </summary>
	public void ShowBackgroundLoading(float autoCloseTime = 0)
	{
if(backgroundLoading.gameObject.activeSelf == true)
return;

backgroundLoading.gameObject.SetActive(true);
backgroundLoading.Init(null, null, new[] { string.Empty, autoCloseTime.ToString() });
	}

	/// <summary>
	/// Mirrors CloseLoadingPopup for the backgroundLoading field; calling it while that panel is
	/// hidden does nothing.
	/// </summary>
	public void CloseBackgroundLoading()
	{
if(backgroundLoading.gameObject.activeSelf == false)
return;

backgroundLoading.gameObject.SetActive(false);
}

    public void ShowRatingPopupPanel(BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        // Takes no arguments and goes on the upper queue like the other upper popups.
        var popup = new PopupInfo(ratingPopupPanel, new string[] { }, confirmCallbackFunction, cancelCallbackFunction);
        upperPopupController.AddPopup(popup);
    }

    public void ShowDiegoPackPopupPanel(bool showDoNotShowToday, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        var doNotShowToday = showDoNotShowToday ? "ShowToggle" : "NotShowToggle";
        var popup = new PopupInfo(diegoPackPopupPanel, new[] { doNotShowToday }, confirmCallbackFunction, cancelCallbackFunction);

        upperPopupController.AddPopup(popup);
    }
}
