/*
 * Drives a rewarded-video ad SDK for the game and pays a reward when the ad's virtual-currency
 * check reports "fuel". Init or InitAlternate starts the SDK once on handheld devices. ShowVideo
 * stores the caller's callback, requests a video, shows a loading popup and starts a 60-second
 * timeout. SDK results arrive through static FyberCallback events, which are subscribed while the
 * component is enabled: an available ad is started at once, music is muted while it plays, and a
 * "fuel" currency response runs the stored callback once. Each failure handler stops the timeout,
 * closes the loading popup and shows an error popup.
 */
using UnityEngine;
using FyberPlugin;
using System.Collections;
public class FyberSDK : MonoBehaviour
{
    /// <summary>
    /// Takes no arguments and is called at most once per stored request, after a "fuel" currency
    /// response.
    /// </summary>
    public delegate void AdsFinishCallback();

    /// <summary>
    /// Shared by Init and InitAlternate, so whichever succeeds first wins and the other returns
    /// early; it stays false on non-handheld devices, so every later call repeats the device check.
    /// </summary>
    private bool initFlag;

    /// <summary>
    /// Holds an ad only for the length of OnAdAvailable; the other handlers set it back to null.
    /// </summary>
    private Ad ad;

    /// <summary>
    /// Stored by ShowVideo and overwritten by any later call; cleared after it runs, so a second
    /// "fuel" response cannot reward twice.
    /// </summary>
    private FyberSDK.AdsFinishCallback callback;

    /// <summary>
    /// Volume saved in OnAdStarted before the music is set to zero; musicMuted tells OnAdFinished
    /// whether that saved value still has to be restored.
    /// </summary>
    private float musicVolume;

    private bool musicMuted;

    public void _OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.Log("[Fyber] Native Exception message: " + message);
    }

    /// <summary>
    /// The flag is set only after the device check passes, so a rejected call leaves the component
    /// able to initialise later.
    /// </summary>
    public void Init()
    {
        if (this.initFlag)
        {
            return;
        }
        if (!this.CanTracking())
        {
            return;
        }
        this.initFlag = true;
        // Any platform other than iPhone, including the editor, gets the Android values.
        string appId = (Application.platform != RuntimePlatform.IPhonePlayer) ? "YOUR_ANDROID_APP_ID" : "YOUR_IOS_APP_ID";
        string securityToken = (Application.platform != RuntimePlatform.IPhonePlayer) ? "YOUR_ANDROID_SECURITY_TOKEN" : "YOUR_IOS_SECURITY_TOKEN";
        FyberPlugin.Fyber.With(appId).WithSecurityToken(securityToken).Start();
    }

    /// <summary>
    /// The events are static, so a disabled or destroyed component would still be called unless
    /// OnDisable removes these handlers again.
    /// </summary>
    private void OnEnable()
    {
        FyberCallback.NativeError += new System.Action<string>(this.OnNativeExceptionReceivedFromSDK);
        FyberCallback.AdAvailable += new System.Action<Ad>(this.OnAdAvailable);
        FyberCallback.AdNotAvailable += new System.Action<FyberPlugin.AdFormat>(this.OnAdNotAvailable);
        FyberCallback.RequestFail += new System.Action<RequestError>(this.OnRequestFail);
        FyberCallback.AdStarted += new System.Action<Ad>(this.OnAdStarted);
        FyberCallback.AdFinished += new System.Action<AdResult>(this.OnAdFinished);
        FyberCallback.VirtualCurrencySuccess += new System.Action<VirtualCurrencyResponse>(this.OnCurrencyResponse);
        FyberCallback.VirtualCurrencyError += new System.Action<VirtualCurrencyErrorResponse>(this.OnCurrencyErrorResponse);
    }

    private void OnDisable()
    {
        // Removal works with fresh delegate instances because delegates compare equal when their
        // target and method match.
        FyberCallback.NativeError -= new System.Action<string>(this.OnNativeExceptionReceivedFromSDK);
        FyberCallback.AdAvailable -= new System.Action<Ad>(this.OnAdAvailable);
        FyberCallback.AdNotAvailable -= new System.Action<FyberPlugin.AdFormat>(this.OnAdNotAvailable);
        FyberCallback.RequestFail -= new System.Action<RequestError>(this.OnRequestFail);
        FyberCallback.AdStarted -= new System.Action<Ad>(this.OnAdStarted);
        FyberCallback.AdFinished -= new System.Action<AdResult>(this.OnAdFinished);
        FyberCallback.VirtualCurrencySuccess -= new System.Action<VirtualCurrencyResponse>(this.OnCurrencyResponse);
        FyberCallback.VirtualCurrencyError -= new System.Action<VirtualCurrencyErrorResponse>(this.OnCurrencyErrorResponse);
    }

    public void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.Log("[Fyber] Native Exception message: " + message);
    }

    /// <summary>
    /// The reward is not paid here: it waits for OnCurrencyResponse, and the timeout, loading popup
    /// and callback are handled across the event handlers.
    /// </summary>
    public void ShowVideo(FyberSDK.AdsFinishCallback adsFinishCallback)
    {
        this.callback = adsFinishCallback;
        VirtualCurrencyRequester virtualCurrencyRequester = VirtualCurrencyRequester.Create().ForCurrencyId("fuel").NotifyUserOnReward(false);
        RewardedVideoRequester.Create().NotifyUserOnCompletion(false).WithVirtualCurrencyRequester(virtualCurrencyRequester).Request();
        GlobalUi.Instance.globalPopup.ShowLoadingPopup(GameData.Instance.texts["Popup_Loading"], 0f, null);
        // Started by name so that each handler's StopCoroutine("CheckTimeout") can cancel it;
        // string-based stopping only applies to coroutines started by name.
        base.StartCoroutine("CheckTimeout");
    }

    private void OnRequestFail(FyberPlugin.RequestError error)
    {
        base.StopCoroutine("CheckTimeout");
        GlobalUi.Instance.globalPopup.CloseLoadingPopup();
        Debug.Log("[Fyber] OnRequestError: " + error.Description);
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], false, null, null);
    }

    /// <summary>
    /// The "not ready" popup is shown for any ad format, but the stored ad is cleared only for
    /// rewarded video.
    /// </summary>
    private void OnAdNotAvailable(FyberPlugin.AdFormat adFormat)
    {
        base.StopCoroutine("CheckTimeout");
        GlobalUi.Instance.globalPopup.CloseLoadingPopup();
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_AdIsNotReady"], false, null, null);
        if (adFormat == FyberPlugin.AdFormat.REWARDED_VIDEO)
        {
            this.ad = null;
        }
    }

    /// <summary>
    /// Once a rewarded video starts, the timeout no longer applies; the current volume is saved
    /// before it is set to 0.
    /// </summary>
    private void OnAdStarted(Ad ad)
    {
        FyberPlugin.AdFormat adFormat = ad.AdFormat;
        if (adFormat == FyberPlugin.AdFormat.REWARDED_VIDEO)
        {
            base.StopCoroutine("CheckTimeout");
            this.musicVolume = SoundManager.Instance.musicVolume;
            SoundManager.Instance.SetMusicVolume(0f);
            this.musicMuted = true;
            this.ad = null;
        }
    }

    /// <summary>
    /// If no handler stops it within 60 seconds, it closes the loading popup and shows a network
    /// error. It does not clear the callback, so a later "fuel" response can still pay the reward.
    /// </summary>
    private IEnumerator CheckTimeout()
    {
        yield return new WaitForSeconds(60f);
        GlobalUi.Instance.globalPopup.CloseLoadingPopup();
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], false, null, null);
        yield break;
    }

    /// <summary>
    /// The loading popup closes for every currency response, but only the "fuel" currency runs the
    /// callback and logs an engagement event.
    /// </summary>
    public void OnCurrencyResponse(VirtualCurrencyResponse response)
    {
        base.StopCoroutine("CheckTimeout");
        GlobalUi.Instance.globalPopup.CloseLoadingPopup();
        Debug.Log(string.Concat(new string[]
        {
            "[Fyber] Delta of coins: ",
            response.DeltaOfCoins.ToString(),
            ". Transaction ID: ",
            response.LatestTransactionId,
            ".\nCurreny ID: ",
            response.CurrencyId,
            ". Currency Name: ",
            response.CurrencyName
        }));
        if (response.CurrencyId == "fuel")
        {
            if (this.callback != null)
            {
                this.callback();
                this.callback = null;
            }
            // Logged even when no callback was stored, for example on a repeated response.
            GlobalUi.Instance.spectrum.ActivityEvent(string.Empty, "nx_ad_engagement", string.Empty);
        }
    }

    public void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
    {
        base.StopCoroutine("CheckTimeout");
        GlobalUi.Instance.globalPopup.CloseLoadingPopup();
        Debug.Log(string.Format("[Fyber] Delta of coins request failed.\nError Type: {0}\nError Code: {1}\nError Message: {2}", vcsError.Type, vcsError.Code, vcsError.Message));
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], false, null, null);
    }

    /// <summary>
    /// Splits on the result message: a normal close restores the music, while any other message
    /// also ends the loading state.
    /// </summary>
    private void OnAdFinished(AdResult result)
    {
        // Any rewarded-video close puts back the music volume saved in OnAdStarted, if it was
        // muted there.
        if (result.Message == "CLOSE_FINISHED")
        {
            // This branch restores the saved volume without checking musicMuted, and leaves the
            // timeout and loading popup to the currency handlers.
            FyberPlugin.AdFormat adFormat = result.AdFormat;
            if (adFormat == FyberPlugin.AdFormat.REWARDED_VIDEO)
            {
                SoundManager.Instance.SetMusicVolume(this.musicVolume);
                this.musicMuted = false;
                Debug.Log(string.Concat(new object[]
                {
                    "[Fyber] rewarded video closed with result: ",
                    result.Status,
                    "and message: ",
                    result.Message
                }));
            }
        }
        else
        {
            // The volume is restored only if OnAdStarted muted it; otherwise musicVolume may hold
            // a stale or default value.
            if (result.AdFormat == FyberPlugin.AdFormat.REWARDED_VIDEO && this.musicMuted)
            {
                SoundManager.Instance.SetMusicVolume(this.musicVolume);
                this.musicMuted = false;
            }
            base.StopCoroutine("CheckTimeout");
            GlobalUi.Instance.globalPopup.CloseLoadingPopup();
            // Only the "ERROR" message shows a popup; other messages simply close the loading
            // popup.
            if (result.Message == "ERROR")
            {
                GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], false, null, null);
            }
        }
    }

    /// <summary>
    /// Returns true only on handheld devices, so both init methods do nothing on desktop and in the
    /// editor.
    /// </summary>
    private bool CanTracking()
    {
        return SystemInfo.deviceType == DeviceType.Handheld;
    }

    /// <summary>
    /// Uses the same flag as Init, so only one of the two credential sets can ever start the SDK.
    /// </summary>
    public void InitAlternate()
    {
        if (this.initFlag)
        {
            return;
        }
        if (!this.CanTracking())
        {
            return;
        }
        this.initFlag = true;
        string appId = (Application.platform != RuntimePlatform.IPhonePlayer) ? "YOUR_ALT_ANDROID_APP_ID" : "YOUR_ALT_IOS_APP_ID";
        string securityToken = (Application.platform != RuntimePlatform.IPhonePlayer) ? "YOUR_ALT_ANDROID_SECURITY_TOKEN" : "YOUR_ALT_IOS_SECURITY_TOKEN";
        FyberPlugin.Fyber.With(appId).WithSecurityToken(securityToken).Start();
    }

    /// <summary>
    /// Matches ShowVideo except for the second argument passed to the loading popup.
    /// </summary>
    public void ShowVideoAlternate(FyberSDK.AdsFinishCallback adsFinishCallback)
    {
        this.callback = adsFinishCallback;
        VirtualCurrencyRequester virtualCurrencyRequester = VirtualCurrencyRequester.Create().ForCurrencyId("fuel").NotifyUserOnReward(false);
        RewardedVideoRequester.Create().NotifyUserOnCompletion(false).WithVirtualCurrencyRequester(virtualCurrencyRequester).Request();
        GlobalUi.Instance.globalPopup.ShowLoadingPopup(GameData.Instance.texts["Popup_Loading"], -1235f, null);
        base.StartCoroutine("CheckTimeout");
    }

    /// <summary>
    /// A rewarded video is started as soon as it becomes available, with no further confirmation
    /// from the player; the impression is logged when the ad is started.
    /// </summary>
    private void OnAdAvailable(Ad ad)
    {
        FyberPlugin.AdFormat adFormat = ad.AdFormat;
        if (adFormat == FyberPlugin.AdFormat.REWARDED_VIDEO)
        {
            this.ad = ad;
            this.ad.Start();
            GlobalUi.Instance.spectrum.ActivityEvent(string.Empty, "nx_ad_impression", string.Empty);
            this.ad = null;
        }
    }

    /// <summary>
    /// Repeats OnCurrencyResponse step for step, including the single-use callback.
    /// </summary>
    public void OnCurrencyResponseAlternate(VirtualCurrencyResponse response)
    {
        base.StopCoroutine("CheckTimeout");
        GlobalUi.Instance.globalPopup.CloseLoadingPopup();
        Debug.Log(string.Concat(new string[]
        {
            "[Fyber] Delta of coins: ",
            response.DeltaOfCoins.ToString(),
            ". Transaction ID: ",
            response.LatestTransactionId,
            ".\nCurreny ID: ",
            response.CurrencyId,
            ". Currency Name: ",
            response.CurrencyName
        }));
        if (response.CurrencyId == "fuel")
        {
            if (this.callback != null)
            {
                this.callback();
                this.callback = null;
            }
            GlobalUi.Instance.spectrum.ActivityEvent(string.Empty, "nx_ad_engagement", string.Empty);
        }
    }

    /// <summary>
    /// Repeats OnCurrencyErrorResponse: it stops the timeout, closes the loading popup and shows
    /// the network error popup.
    /// </summary>
    public void OnCurrencyErrorResponseAlternate(VirtualCurrencyErrorResponse vcsError)
    {
        base.StopCoroutine("CheckTimeout");
        GlobalUi.Instance.globalPopup.CloseLoadingPopup();
        Debug.Log(string.Format("[Fyber] Delta of coins request failed.\nError Type: {0}\nError Code: {1}\nError Message: {2}", vcsError.Type, vcsError.Code, vcsError.Message));
        GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], false, null, null);
    }
}
