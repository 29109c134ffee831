// Stand-in for UnityEngine.Analytics (Unity Analytics): records every call in memory (Analytics.Recorded) and logs it; nothing is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum Gender
    {
        Male,
        Female,
        Unknown
    }

    public enum AnalyticsResult
    {
        /// <summary>
        /// Only Ok exists here. Unity's AnalyticsResult also has failure values such as
        /// NotInitialized and AnalyticsDisabled.
        /// </summary>
        Ok
    }

    /// <summary>One recorded call: its kind ("CustomEvent", "Transaction", "SetUserGender", "SetUserBirthYear"), a name and its data.</summary>
    public sealed class AnalyticsRecord
    {
        internal AnalyticsRecord(string kind, string name, Dictionary<string, object> data)
        {
            this.kind = kind;
            this.name = name;
            this.data = data;
        }

        public string kind { get; private set; }

        public string name { get; private set; }

        public Dictionary<string, object> data { get; private set; }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            text.Append(kind).Append(' ').Append(name);
            foreach (KeyValuePair<string, object> pair in data)
            {
                text.Append(' ').Append(pair.Key).Append('=').Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            return text.ToString();
        }
    }

    public static class Analytics
    {
        private static readonly List<AnalyticsRecord> recorded = new List<AnalyticsRecord>();

        static Analytics()
        {
            EngineLoop.ResetAll += recorded.Clear;
        }

        /// <summary>Every call since the last EngineLoop.Reset, oldest first.</summary>
        public static List<AnalyticsRecord> Recorded
        {
            get { return recorded; }
        }

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return Record("CustomEvent", customEventName, new Dictionary<string, object>());
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            return Record("CustomEvent", customEventName, data);
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "amount", amount },
                { "currency", currency },
                { "receipt", receiptPurchaseData },
                { "signature", signature }
            };
            return Record("Transaction", productId, data);
        }

        public static AnalyticsResult SetUserGender(Gender gender)
        {
            return Record("SetUserGender", gender.ToString(), new Dictionary<string, object>());
        }

        public static AnalyticsResult SetUserBirthYear(int birthYear)
        {
            return Record("SetUserBirthYear", birthYear.ToString(CultureInfo.InvariantCulture), new Dictionary<string, object>());
        }

        private static AnalyticsResult Record(string kind, string name, Dictionary<string, object> data)
        {
            AnalyticsRecord record = new AnalyticsRecord(kind, name, data);
            recorded.Add(record);
            Debug.Log("[Analytics] " + record);
            // Always Ok here, with no limit on parameters. Unity Analytics can refuse a call, for
            // example when disabled or given too many items.
            return AnalyticsResult.Ok;
        }
    }
}
