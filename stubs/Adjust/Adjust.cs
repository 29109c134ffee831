// Stand-in for the Adjust Unity SDK (namespace com.adjust.sdk): logs the start and every tracked event; nothing is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }

    public enum AdjustLogLevel
    {
        Verbose = 1,
        Debug,
        Info
    }

    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }

        public string appToken { get; private set; }

        public AdjustEnvironment environment { get; private set; }

        /// <summary>
        /// This setter and the three below do nothing in this stub. In the Adjust SDK they set
        /// options that start applies.
        /// </summary>
        public void setLogLevel(AdjustLogLevel logLevel)
        {
        }

        public void setLogDelegate(Action<string> logDelegate)
        {
        }

        public void setSendInBackground(bool sendInBackground)
        {
        }

        public void setLaunchDeferredDeeplink(bool launchDeferredDeeplink)
        {
        }
    }

    public class AdjustEvent
    {
        private readonly List<KeyValuePair<string, string>> callbackParameters = new List<KeyValuePair<string, string>>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public string eventToken { get; private set; }

        public double? revenue { get; private set; }

        public string currency { get; private set; }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }

        public void addCallbackParameter(string key, string value)
        {
            callbackParameters.Add(new KeyValuePair<string, string>(key, value));
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder(eventToken);
            if (revenue.HasValue)
            {
                text.Append(" revenue=").Append(revenue.Value.ToString(CultureInfo.InvariantCulture)).Append(' ').Append(currency);
            }
            foreach (KeyValuePair<string, string> pair in callbackParameters)
            {
                text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            }
            return text.ToString();
        }
    }

    public class Adjust : MonoBehaviour
    {
        public static void start(AdjustConfig adjustConfig)
        {
            UnityEngine.Debug.Log("[Adjust] start " + adjustConfig.appToken + " (" + adjustConfig.environment + ")");
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            UnityEngine.Debug.Log("[Adjust] trackEvent " + adjustEvent);
        }
    }
}
