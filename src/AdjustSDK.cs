/*
 * Starts Adjust attribution tracking on handheld devices and sends events through it. Init runs at
 * most once per component: it checks the device type, picks the iOS or Android app token by
 * platform, configures and starts the SDK, and then at once sends a join event tagged with the
 * device's unique identifier. TrackRevenueEvent builds a revenue event with the platform's event
 * token whenever it is called, whatever state Init is in.
 */
using System;
using UnityEngine;
using System.Timers;
using com.adjust.sdk;

public class AdjustSDK : MonoBehaviour
{
    bool isInitialized = false;

    const string ADJUST_IOS_KEY = "YOUR_ADJUST_IOS_APP_TOKEN";
    const string ADJUST_AND_KEY = "YOUR_ADJUST_ANDROID_APP_TOKEN";

    const string REVENUE_ANDROID = "YOUR_ADJUST_ANDROID_REVENUE_EVENT_TOKEN";
    const string REVENUE_IOS = "YOUR_ADJUST_IOS_REVENUE_EVENT_TOKEN";
    const string JOIN_ACTION_ANDROID = "YOUR_ADJUST_ANDROID_JOIN_EVENT_TOKEN";
    const string JOIN_ACTION_IOS = "YOUR_ADJUST_IOS_JOIN_EVENT_TOKEN";

    /// <summary>
    /// Holds the lambda handed to setLogDelegate, which forwards each SDK log line to the Unity
    /// console.
    /// </summary>
    private static System.Action<string> logDelegate;

    /// <summary>
    /// Only handheld devices are tracked, so desktop and console builds never start the SDK.
    /// </summary>
    bool CanTracking()
    {
        if( SystemInfo.deviceType != DeviceType.Handheld )
        {
            return false;
        }
        return true;
    }

    public void Init()
    {
        if( isInitialized )
        {
            return;
        }

        if( CanTracking() == false )
        {
            return;
        }

        // Set before any SDK call, so a second Init returns early even if startup has not
        // finished.
        isInitialized = true;

        var environment = AdjustEnvironment.Production;

        // Any platform other than iPhone gets the Android token.
        string appToken = (Application.platform == RuntimePlatform.IPhonePlayer) ? ADJUST_IOS_KEY : ADJUST_AND_KEY;

        AdjustConfig config = new AdjustConfig(appToken, environment);
        config.setLogLevel(AdjustLogLevel.Info);
        config.setLogDelegate(logDelegate = (type) => { Debug.Log(type);});
        config.setSendInBackground(false);
        config.setLaunchDeferredDeeplink(false);

        Adjust.start(config);

        // Runs after Adjust.start, so the join event goes to the SDK that was just started.
        TackBridgingEvent();
    }

    public void TrackRevenueEvent(double amount, string currency)
    {
        string revenueToken = (Application.platform == RuntimePlatform.IPhonePlayer)? REVENUE_IOS: REVENUE_ANDROID;

        AdjustEvent measureEvent = new AdjustEvent(revenueToken);
        measureEvent.setRevenue(amount, currency);

        Adjust.trackEvent(measureEvent);
    }

    void TackBridgingEvent()
    {
        string joinActionToken = (Application.platform == RuntimePlatform.IPhonePlayer) ? JOIN_ACTION_IOS : JOIN_ACTION_ANDROID;

        AdjustEvent measureEvent = new AdjustEvent(joinActionToken);

        measureEvent.addCallbackParameter("cyletix_device_id", SystemInfo.deviceUniqueIdentifier);
        Adjust.trackEvent(measureEvent);
    }
}
