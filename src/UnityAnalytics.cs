/*
 * Wraps Unity Analytics calls behind a single lazily created instance, forwarding purchases, user
 * gender and birth year, and custom events. User info and custom events are sent only on handheld
 * devices, while both purchase methods send on any device. Init must run before the custom event
 * overload that takes a parameter, because that overload reuses the dictionary Init creates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalytics
{
    static UnityAnalytics _Instance;
    bool _IsInitialized = false;
    /// <summary>
    /// Parameter dictionary reused by every parameterised custom event; it stays null until Init
    /// runs.
    /// </summary>
    Dictionary<string, object> _Params;

    public static UnityAnalytics Instance
    {
        get
        {
            if (_Instance != null)
                return _Instance;

            // Built on first access, and every later read returns this same object.
            _Instance = new UnityAnalytics();
            return _Instance;
        }
    }

    public bool isInitialized { get { return _IsInitialized; } }

    public void Init()
    {
        if (_IsInitialized)
            return;

        _Params = new Dictionary<string, object>();
    }

    /// <summary>
    /// Forwards exactly as Transaction does, with no device check.
    /// </summary>
    public void SetInAppPurchase(string productId, decimal price, string currency, string receipt, string signature)
    {
        Analytics.Transaction(productId, price, currency, receipt, signature);
    }

    private bool CanTracking()
    {
        // Any device type other than Handheld, such as desktop or console, turns tracking off.
        if (SystemInfo.deviceType != DeviceType.Handheld)
            return false;

        return true;
    }

    /// <summary>
    /// 유저 정보.
    /// </summary>
    /// <param name="birthYear">Birth year.</param>
    /// <param name="gender">Gender.</param>
    public void SetUserInfo(int birthYear, Gender gender = Gender.Unknown)
    {
        if (!CanTracking())
            return;

        UnityEngine.Analytics.Gender unAnalyticsGender;
        // Maps this class's Gender onto Unity's; Unknown and any other value become Unity's
        // Unknown.
        switch (gender)
        {
            case Gender.Male:
            unAnalyticsGender = UnityEngine.Analytics.Gender.Male;
            break;
            case Gender.Female:
            unAnalyticsGender = UnityEngine.Analytics.Gender.Female;
            break;
            default:
            unAnalyticsGender = UnityEngine.Analytics.Gender.Unknown;
            break;
        }
        UnityEngine.Analytics.Analytics.SetUserGender(unAnalyticsGender);
        UnityEngine.Analytics.Analytics.SetUserBirthYear(birthYear);
    }

    public void CustomEvent(string eventName, string param)
    {
        if (!CanTracking())
            return;

        // The dictionary is shared, so clearing it first leaves exactly one key per event, e.g.
        // CustomEvent("level", "stage3") sends {"stage3": 0}.
        _Params.Clear();
        _Params.Add(param, 0);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, _Params);
    }

    public void CustomEvent(string eventName)
    {
        if (!CanTracking())
            return;

        UnityEngine.Analytics.Analytics.CustomEvent(eventName);
    }

    /// <summary>
    /// 인앱 상점.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    /// <param name="price">Price.</param>
    /// <param name="currency">Currency.</param>
    /// <param name="receipt">Receipt.</param>
    /// <param name="signature">Signature.</param>
    public void Transaction(string productId, decimal price, string currency, string receipt, string signature)
    {
        Analytics.Transaction(productId, price, currency, receipt, signature);
    }

    public enum Gender
    {
        Male,
        Female,
        Unknown
    }
}
