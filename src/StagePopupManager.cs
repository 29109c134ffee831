/*
 * Queues stage popups on one shared PopupController. Each Show method packs a serialized panel, an
 * array of string arguments and optional confirm and cancel callbacks into a PopupInfo and passes
 * it to popupController.AddPopup. Several methods are paired under different names and build the
 * same PopupInfo as their partner. Init and InitPopupController both forward to
 * popupController.Init, and GetPopupCount and GetQueuedPopupCount both return
 * popupController.GetPopupCount.
 */
using System;
using UnityEngine;

public class StagePopupManager : SceneSingleton<StagePopupManager>
{
	[Space]
	[Header("Popup Controllers")]
	public PopupController popupController;
	[Header("Popups")]
	[Space]
	public NormalPopupPanel normalPopupPanel;
	public TutorialMoviePanel tutorialMoviePanel;
	public TutorialHandSelectPopup tutorialHansSelectPanel;
	public SocialSharePopupPanel socialSharePopupPanel;
	public ChargeFuelPopupPanel chargeFuelPopupPanel;
	public void ShowNormalPopup(string description, bool isSingleButton = false, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
	{
		// The mode string is the second argument for the normal panel, so a call with
		// isSingleButton true sends { description, "Single" } and the default false sends {
		// description, "Double" }.
		string popupType = (!isSingleButton) ? "Double" : "Single";
		PopupInfo pInfo = new PopupInfo(normalPopupPanel, new string[2]
		{
			description,
			popupType
		}, confirmCallbackFunction, cancelCallbackFunction);
		popupController.AddPopup(pInfo);
	}

	public void Init()
	{
		popupController.Init();
	}

	public int GetPopupCount()
	{
		return popupController.GetPopupCount();
	}

	public void ShowTutorialMoviePopup(string playType, BasePopup.OnConfirmCallbackEvent callbackFunction = null)
	{
		// The tutorial movie panel gets one argument, the play type string, and only a confirm
		// callback, because the cancel slot is always null.
		PopupInfo pInfo = new PopupInfo(tutorialMoviePanel, new string[1]
		{
			playType
		}, callbackFunction, null);
		popupController.AddPopup(pInfo);
	}

    public int GetQueuedPopupCount()
    {
        return popupController.GetPopupCount();
    }

    public void ShowSocialSharePopup()
    {
        // No arguments and no callbacks are passed, so this popup's content and its closing come
        // entirely from the panel itself.
        PopupInfo pInfo = new PopupInfo(
            socialSharePopupPanel,
            new string[0],
            null,
            null);
        popupController.AddPopup(pInfo);
    }

    public void ShowChargeFuelPopup(bool showAdGroup, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null, BasePopup.OnConfirmCallbackEvent watchAdsCallbackEvent = null)
    {
        PopupInfo pInfo = new PopupInfo(
            chargeFuelPopupPanel,
            new string[0],
            confirmCallbackFunction,
            cancelCallbackFunction);
        // The ad flag and the watch-ads callback go straight onto the shared panel instance rather
        // than into PopupInfo, which holds only confirm and cancel callbacks. So they are set at
        // queue time, before AddPopup.
        chargeFuelPopupPanel.SetWatchedAdsCallbackEvent(showAdGroup, watchAdsCallbackEvent);
        popupController.AddPopup(pInfo);
    }

    public void InitPopupController()
    {
        popupController.Init();
    }

    public void ShowTutorialHandSelectPopup(BasePopup.OnConfirmCallbackEvent callbackFunction)
    {
        PopupInfo pInfo = new PopupInfo(
            tutorialHansSelectPanel,
            new string[0],
            callbackFunction,
            null);
        popupController.AddPopup(pInfo);
    }

    public void ShowNormalPopupDialog(string description, bool isSingleButton = false, BasePopup.OnConfirmCallbackEvent confirmCallbackFunction = null, BasePopup.OnCancelCallbackEvent cancelCallbackFunction = null)
    {
        string popupType = (!isSingleButton) ? "Double" : "Single";
        // Builds the same two-string payload as ShowNormalPopup, with the same "Single" or
        // "Double" mode.
        PopupInfo pInfo = new PopupInfo(
            normalPopupPanel,
            new string[2]
            {
                description,
                popupType
            },
            confirmCallbackFunction,
            cancelCallbackFunction);
        popupController.AddPopup(pInfo);
    }

    public void ShowSharePopup()
    {
        PopupInfo pInfo = new PopupInfo(
            socialSharePopupPanel,
            new string[0],
            null,
            null);
        popupController.AddPopup(pInfo);
    }

    /// <summary>
    /// An [Optional] delegate parameter with no default value may be omitted by callers and then
    /// arrives as null, which matches the null default in ShowTutorialMoviePopup.
    /// </summary>
    public void ShowTutorialMovie(string playType, [System.Runtime.InteropServices.Optional] BasePopup.OnConfirmCallbackEvent callbackFunction)
    {
        PopupInfo pInfo = new PopupInfo(
            tutorialMoviePanel,
            new string[1]
            {
                playType
            },
            callbackFunction,
            null);
        popupController.AddPopup(pInfo);
    }

    public void ShowTutorialHandSelect(BasePopup.OnConfirmCallbackEvent callbackFunction)
    {
        PopupInfo pInfo = new PopupInfo(
            tutorialHansSelectPanel,
            new string[0],
            callbackFunction,
            null);
        popupController.AddPopup(pInfo);
    }

    public void ShowFuelChargePopup(bool showAdGroup, [System.Runtime.InteropServices.Optional] BasePopup.OnConfirmCallbackEvent confirmCallbackFunction, [System.Runtime.InteropServices.Optional] BasePopup.OnCancelCallbackEvent cancelCallbackFunction, [System.Runtime.InteropServices.Optional] BasePopup.OnConfirmCallbackEvent watchAdsCallbackEvent)
    {
        PopupInfo pInfo = new PopupInfo(
            chargeFuelPopupPanel,
            new string[0],
            confirmCallbackFunction,
            cancelCallbackFunction);
        // This call configures the panel before queueing, just as ShowChargeFuelPopup does.
        chargeFuelPopupPanel.SetWatchedAdsCallbackEvent(showAdGroup, watchAdsCallbackEvent);
        popupController.AddPopup(pInfo);
    }
}
