// Stand-in for UnityEngine.SystemInfo and DeviceType (Unity engine): a fixed Android phone; the unique id is stable on this machine.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType
    {
        Handheld = 1
    }

    public static class SystemInfo
    {
        private static string s_DeviceUniqueIdentifier;

        /// <summary>40 lowercase hex digits, derived from this machine's id, so the same on every run here.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceUniqueIdentifier == null)
                {
                    s_DeviceUniqueIdentifier = MakeDeviceId();
                }
                return s_DeviceUniqueIdentifier;
            }
        }

        private static string MakeDeviceId()
        {
            string source = null;
            try
            {
                if (File.Exists("/etc/machine-id"))
                {
                    source = File.ReadAllText("/etc/machine-id").Trim();
                }
            }
            catch (Exception)
            {
                source = null;
            }
            if (string.IsNullOrEmpty(source))
            {
                source = Environment.MachineName + "/" + Environment.UserName;
            }
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes("device:" + source));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Always Handheld here; Unity reports the running device's type.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string deviceModel { get { return "Generic Android Phone"; } }
        /// <summary>
        /// Fixed at 4096 here; Unity reports the device's memory in megabytes.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
        public static bool supportsImageEffects { get { return true; } }
    }
}
