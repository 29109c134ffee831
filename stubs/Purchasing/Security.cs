// Stand-in for UnityEngine.Purchasing.Security (Unity IAP receipt validation): CrossPlatformValidator, IPurchaseReceipt, GooglePlayReceipt, AppleInAppPurchaseReceipt, IAPSecurityException and the generated GooglePlayTangle/AppleTangle.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException()
        {
        }

        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public GooglePlayReceipt(string productID, string transactionID, string packageName, string purchaseToken, DateTime purchaseTime)
        {
        }
    }

    /// <summary>Never produced here: the stand-in validates Google Play receipts only.</summary>
    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
    }

    // Stands in for the class Unity IAP's obfuscator generates into the project: the Google Play key.
    public class GooglePlayTangle
    {
        private static readonly byte[] data = Encoding.UTF8.GetBytes("stand-in Google Play licence key");

        public static byte[] Data()
        {
            return (byte[])data.Clone();
        }
    }

    // Stands in for the class Unity IAP's obfuscator generates into the project: the Apple root certificate.
    public class AppleTangle
    {
        private static readonly byte[] data = Encoding.UTF8.GetBytes("stand-in Apple root certificate");

        public static byte[] Data()
        {
            return (byte[])data.Clone();
        }
    }

    /// <summary>
    /// Checks a Unity IAP receipt locally. A Google Play receipt passes when its purchase JSON
    /// carries the signature made with the Google Play key (the stand-in store signs with the key
    /// behind GooglePlayTangle; the stand-in signature is an HMAC-SHA256 of the JSON with it) and
    /// names this app's package. Anything else (no receipt, broken JSON, a bad signature, another
    /// app, another store) throws IAPSecurityException, as the real validator does for a receipt
    /// it cannot trust.
    /// </summary>
    public class CrossPlatformValidator
    {
        private readonly byte[] googlePublicKey;
        private readonly string appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.googlePublicKey = googlePublicKey;
            this.appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (string.IsNullOrEmpty(unityIAPReceipt))
            {
                throw new IAPSecurityException("No receipt");
            }

            Dictionary<string, string> envelope = ParseJson(unityIAPReceipt);
            string store;
            string payload;
            if (!envelope.TryGetValue("Store", out store) || !envelope.TryGetValue("Payload", out payload) || payload == null)
            {
                throw new IAPSecurityException("Invalid receipt data");
            }
            if (store != GooglePlay.Name)
            {
                throw new IAPSecurityException("Store not supported: " + store);
            }

            Dictionary<string, string> signed = ParseJson(payload);
            string json;
            string signature;
            if (!signed.TryGetValue("json", out json) || !signed.TryGetValue("signature", out signature) || json == null || signature == null)
            {
                throw new IAPSecurityException("Invalid receipt data");
            }
            if (googlePublicKey == null || signature != Sign(googlePublicKey, json))
            {
                throw new IAPSecurityException("Invalid signature");
            }

            Dictionary<string, object> purchase;
            try
            {
                purchase = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            }
            catch (JsonException)
            {
                purchase = null;
            }
            if (purchase == null)
            {
                throw new IAPSecurityException("Invalid receipt data");
            }
            if (appBundleId != Field(purchase, "packageName"))
            {
                throw new IAPSecurityException("Invalid bundle id");
            }

            long purchaseTime;
            long.TryParse(Field(purchase, "purchaseTime"), out purchaseTime);
            GooglePlayReceipt receipt = new GooglePlayReceipt(Field(purchase, "productId"), Field(purchase, "orderId"),
                Field(purchase, "packageName"), Field(purchase, "purchaseToken"),
                DateTimeOffset.FromUnixTimeMilliseconds(purchaseTime).UtcDateTime);
            return new IPurchaseReceipt[] { receipt };
        }

        // The stand-in store's signature of a purchase JSON: base64 HMAC-SHA256 with the store key.
        internal static string Sign(byte[] key, string json)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(json)));
            }
        }

        private static Dictionary<string, string> ParseJson(string text)
        {
            Dictionary<string, string> result;
            try
            {
                result = JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
            }
            catch (JsonException)
            {
                result = null;
            }
            if (result == null)
            {
                throw new IAPSecurityException("Invalid receipt data");
            }
            return result;
        }

        private static string Field(Dictionary<string, object> values, string name)
        {
            object value;
            return values.TryGetValue(name, out value) && value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : null;
        }
    }
}
