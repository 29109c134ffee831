using System;
using System.Security.Cryptography;
using SysStr = System.String;
using UnityEngine;

namespace AAAAAAAAAAAAAAAAAAAi
{
    /// <summary>
    /// Each check logs any exception and returns its failing result instead of throwing.
    /// </summary>
    public static class AndroidSecurity
    {
        /// <summary>
        /// The out value is the expected hash read from the settings asset, not the hash of the
        /// installed certificate. It stays empty when the asset is absent.
        /// </summary>
        public static bool IsAppSignatureValid(out SysStr signature)
        {
            signature = String.Empty;
            try
            {
                TORBENIA.AndroidSecuritySettings settings = Resources.Load<TORBENIA.AndroidSecuritySettings>(TORBENIA.AndroidSecuritySettings.SETTINGS_NAME);
                if (settings)
                {
                    // Load received signature from resources (asset)
                    signature = System.Text.Encoding.UTF8.GetString(settings.signature);
                    Debug.LogFormat("Loaded signature from resources: {0}", signature);
                    if (String.IsNullOrEmpty(signature))
                    {
                        Debug.LogWarning("Loaded empty signature");
                    }
                }
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                SysStr packageName = activity.Call<SysStr>("getPackageName");
                AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
                // This is PackageManager.GET_SIGNATURES. Without it, getPackageInfo leaves the
                // signatures array null.
                const int GET_SIGNATURES = 64;
                AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);
                AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
                if (signatures.Length == 0)
                {
                    throw new Exception("Application is not signed");
                }
                // The check passes as soon as any one certificate matches, so one signer out of
                // several is enough.
                for (int i = 0; i < signatures.Length; i++)
                {
                    AndroidJavaObject signatureItem = signatures[i];
                    byte[] rawCertificate = signatureItem.Call<byte[]>("toByteArray");
                    MD5 md5 = new MD5CryptoServiceProvider();
                    byte[] hashBytes = md5.ComputeHash(rawCertificate);
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // Each byte becomes two lowercase hex chars, so the 16-byte MD5 gives 32 chars
                    // and 0x0A becomes "0a". The comparison below is case-sensitive, so the stored
                    // value must be lowercase too.
                    for (int j = 0; j < hashBytes.Length; j++)
                    {
                        sb.Append(hashBytes[j].ToString("x2"));
                    }
                    SysStr hashString = sb.ToString();
                    Debug.LogFormat("Current signature: {0}", hashString);
                    if (hashString == signature)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            return false;
        }

        public static bool IsDebuggable()
        {
            try
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject info = activity.Call<AndroidJavaObject>("getApplicationInfo");
                // This is ApplicationInfo.FLAG_DEBUGGABLE, set when the manifest declares
                // android:debuggable.
                const int FLAG_DEBUGGABLE = 2;
                int flags = info.Get<int>("flags");
                return (flags & FLAG_DEBUGGABLE) != 0;
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            // A failed lookup counts as debuggable, so an error fails the check.
            return true;
        }

        public static bool VerifyGooglePlayInstaller()
        {
            try
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
                SysStr packageName = activity.Call<SysStr>("getPackageName");
                SysStr installer = packageManager.Call<SysStr>("getInstallerPackageName", packageName);
                Debug.LogFormat("Current installer: {0}", installer);
                // The installer is null for builds installed outside a store, such as over adb.
                // The Play Store package is com.android.vending, matched here by prefix.
                return installer != null && installer.StartsWith("com.android.vending");
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            return false;
        }
    }
}
