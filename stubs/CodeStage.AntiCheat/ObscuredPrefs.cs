// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs (Anti-Cheat Toolkit 1.x): an encrypted, checksummed, device-locked store over UnityEngine.PlayerPrefs.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Keys and values are stored in PlayerPrefs encrypted with CryptoKey. A value carries a
    /// checksum and, when lockToDevice was not None at write time, a hash of the writing device's
    /// id. On read, a broken value raises onAlterationDetected and reads as the default; a value
    /// from another device raises onPossibleForeignSavesDetected and reads as the default unless
    /// readForeignSaves is set. Each event is raised once per session.
    /// </summary>
    public static class ObscuredPrefs
    {
        public enum DeviceLockLevel : byte
        {
            /// <summary>
            /// The toolkit also offers a Strict level, which this stub lacks.
            /// </summary>
            None,
            Soft
        }

        /// <summary>
        /// Only strings are stored here. The toolkit's ObscuredPrefs also stores ints, floats,
        /// bools and other types.
        /// </summary>
        private const byte TypeString = 5;
        private const string DefaultCryptoKey = "e806f6";

        // Stored value layout, before base64: data | type (1) | lock level (1) | device hash (4) | checksum (4).
        private const int TrailerLength = 10;

        private static string cryptoKey = DefaultCryptoKey;
        private static string deviceId;
        private static uint deviceIdHash;
        private static bool alterationReported;
        private static bool foreignSavesReported;

        public static Action onAlterationDetected;
        public static Action onPossibleForeignSavesDetected;
        public static bool readForeignSaves;
        public static DeviceLockLevel lockToDevice;

        static ObscuredPrefs()
        {
            EngineLoop.ResetAll += ResetSession;
        }

        public static string CryptoKey
        {
            get { return cryptoKey; }
            set { cryptoKey = value; }
        }

        /// <summary>The id written into device-locked values; SystemInfo.deviceUniqueIdentifier unless set.</summary>
        public static string DeviceId
        {
            get
            {
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = SystemInfo.deviceUniqueIdentifier;
                }
                return deviceId;
            }
            set
            {
                deviceId = value;
                deviceIdHash = 0;
            }
        }

        private static uint DeviceIdHash
        {
            get
            {
                if (deviceIdHash == 0)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(DeviceId);
                    deviceIdHash = Fnv1a(bytes, 0, bytes.Length);
                }
                return deviceIdHash;
            }
        }

        /// <summary>Reads the device id now instead of on first use.</summary>
        public static void ForceLockToDeviceInit()
        {
            _ = DeviceIdHash;
        }

        public static void SetString(string key, string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value ?? string.Empty);
            PlayerPrefs.SetString(EncryptKey(key), EncryptData(key, data, TypeString));
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            string encryptedKey = EncryptKey(key);
            if (!PlayerPrefs.HasKey(encryptedKey))
            {
                return defaultValue;
            }

            byte[] data = DecryptData(key, PlayerPrefs.GetString(encryptedKey), TypeString);
            if (data == null)
            {
                return defaultValue;
            }
            return Encoding.UTF8.GetString(data);
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(EncryptKey(key));
        }

        /// <summary>Deletes every PlayerPrefs key, plain ones too, as the real one does.</summary>
        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        private static string EncryptKey(string key)
        {
            byte[] bytes = Xor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(cryptoKey));
            return Convert.ToBase64String(bytes);
        }

        private static byte[] ValueKey(string key)
        {
            return Encoding.UTF8.GetBytes(cryptoKey + key);
        }

        private static string EncryptData(string key, byte[] data, byte type)
        {
            byte[] encrypted = Xor(data, ValueKey(key));
            uint hash = lockToDevice != DeviceLockLevel.None ? DeviceIdHash : 0u;

            byte[] stored = new byte[encrypted.Length + TrailerLength];
            Buffer.BlockCopy(encrypted, 0, stored, 0, encrypted.Length);
            int position = encrypted.Length;
            stored[position++] = type;
            stored[position++] = (byte)lockToDevice;
            WriteUInt(stored, position, hash);
            position += 4;
            WriteUInt(stored, position, Fnv1a(stored, 0, position));
            return Convert.ToBase64String(stored);
        }

        private static byte[] DecryptData(string key, string storedValue, byte expectedType)
        {
            byte[] stored;
            try
            {
                stored = Convert.FromBase64String(storedValue);
            }
            catch (FormatException)
            {
                SavesAlterationDetected();
                return null;
            }

            if (stored.Length < TrailerLength)
            {
                SavesAlterationDetected();
                return null;
            }

            int dataLength = stored.Length - TrailerLength;
            int checksumPosition = stored.Length - 4;
            if (ReadUInt(stored, checksumPosition) != Fnv1a(stored, 0, checksumPosition))
            {
                SavesAlterationDetected();
                return null;
            }

            byte type = stored[dataLength];
            DeviceLockLevel savedLock = (DeviceLockLevel)stored[dataLength + 1];
            uint savedDeviceHash = ReadUInt(stored, dataLength + 2);

            if (savedLock != DeviceLockLevel.None && savedDeviceHash != DeviceIdHash)
            {
                PossibleForeignSavesDetected();
                if (!readForeignSaves)
                {
                    return null;
                }
            }

            if (type != expectedType)
            {
                return null;
            }

            byte[] encrypted = new byte[dataLength];
            Buffer.BlockCopy(stored, 0, encrypted, 0, dataLength);
            return Xor(encrypted, ValueKey(key));
        }

        private static void SavesAlterationDetected()
        {
            if (alterationReported)
            {
                return;
            }
            alterationReported = true;
            if (onAlterationDetected != null)
            {
                onAlterationDetected();
            }
        }

        private static void PossibleForeignSavesDetected()
        {
            if (foreignSavesReported)
            {
                return;
            }
            foreignSavesReported = true;
            if (onPossibleForeignSavesDetected != null)
            {
                onPossibleForeignSavesDetected();
            }
        }

        // A new session (EngineLoop.Reset) starts with the settings and hooks unset; the stored data stays.
        private static void ResetSession()
        {
            cryptoKey = DefaultCryptoKey;
            deviceId = null;
            deviceIdHash = 0;
            alterationReported = false;
            foreignSavesReported = false;
            onAlterationDetected = null;
            onPossibleForeignSavesDetected = null;
            readForeignSaves = false;
            lockToDevice = DeviceLockLevel.None;
        }

        private static byte[] Xor(byte[] data, byte[] key)
        {
            byte[] result = new byte[data.Length];
            if (key.Length == 0)
            {
                Buffer.BlockCopy(data, 0, result, 0, data.Length);
                return result;
            }
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = (byte)(data[i] ^ key[i % key.Length]);
            }
            return result;
        }

        private static uint Fnv1a(byte[] data, int offset, int count)
        {
            uint hash = 2166136261;
            for (int i = offset; i < offset + count; i++)
            {
                hash ^= data[i];
                hash *= 16777619;
            }
            return hash == 0 ? 1u : hash;
        }

        private static void WriteUInt(byte[] buffer, int position, uint value)
        {
            buffer[position] = (byte)value;
            buffer[position + 1] = (byte)(value >> 8);
            buffer[position + 2] = (byte)(value >> 16);
            buffer[position + 3] = (byte)(value >> 24);
        }

        private static uint ReadUInt(byte[] buffer, int position)
        {
            return (uint)(buffer[position] | (buffer[position + 1] << 8) | (buffer[position + 2] << 16) | (buffer[position + 3] << 24));
        }
    }
}
