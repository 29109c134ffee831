/*
 * Analytics access through one lazily created shared instance. The purchase methods pass their
 * arguments unchanged to Unity's Analytics.Transaction. Init only sets a flag, and WaitForInit
 * loops until that flag is set. Every event and profile method loops on CanTracking, which returns
 * false on any device type, so each of them returns at once and sends nothing.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager
{
	private static AnalyticsManager AnalyticsInstance;

	private bool initialized;

	private Dictionary<string, object> customEventDic;

	/// <summary>
	/// The instance is created on first access and reused after that.
	/// </summary>
	public static AnalyticsManager Instance
	{
		get
		{
			if (AnalyticsInstance == null)
			{
				AnalyticsInstance = new AnalyticsManager();
			}
			return AnalyticsInstance;
		}
	}

	public bool isInitialized
	{
		get
		{
			return initialized;
		}
	}

	/// <summary>
	/// PurchasedPP, TrackPurchase and Transaction all make the same call with the same arguments.
	/// </summary>
	public void PurchasedPP(string productId, decimal price, string currency, string receipt, string signature)
	{
		Analytics.Transaction(productId, price, currency, receipt, signature);
	}

	/// <summary>
	/// The device-type check has an empty body, so the result is false on handhelds and everything
	/// else alike.
	/// </summary>
	private bool CheckNetwork()
	{
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
		}
		return false;
	}

	/// <summary>
	/// CanTracking returns false, so this loop body never runs and birthYear and gender go unused.
	/// </summary>
	public void SetUserInfo(int birthYear, [Optional] UnityAnalytics.Gender gender)
	{
		while (CanTracking())
		{
		}
	}

	public void CustomEvent(string eventName, string param)
	{
		while (CanTracking())
		{
		}
	}

	public void TrackPurchase(string productId, decimal price, string currency, string receipt, string signature)
	{
		Analytics.Transaction(productId, price, currency, receipt, signature);
	}

	public void Transaction(string productId, decimal price, string currency, string receipt, string signature)
	{
		Analytics.Transaction(productId, price, currency, receipt, signature);
	}

	static AnalyticsManager()
	{
	}

	public bool GetInitialized()
	{
		return initialized;
	}

	private bool CanTracking()
	{
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
		}
		return false;
	}

	public void SetUserProfile(int birthYear, [Optional] UnityAnalytics.Gender gender)
	{
		while (CanTracking())
		{
		}
	}

	public void SendEvent(string eventName)
	{
		while (CanTracking())
		{
		}
	}

	/// <summary>
	/// Repeat calls do nothing once the flag is set.
	/// </summary>
	public void Init()
	{
		if (!initialized)
		{
			initialized = true;
		}
	}

	public void CustomEvent(string eventName)
	{
		while (CanTracking())
		{
		}
	}

	public void SendEvent(string eventName, string param)
	{
		while (CanTracking())
		{
		}
	}

	/// <summary>
	/// Init sets the flag on its first call, so this loop runs at most once.
	/// </summary>
	public void WaitForInit()
	{
		while (!initialized)
		{
			Init();
		}
	}

	private bool IsTrackable()
	{
		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
		}
		return false;
	}
}
