// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredString (Anti-Cheat Toolkit 1.x): a string kept XOR-encrypted with a crypto key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A reference type like string: null converts to null. Each instance keeps the key it was
    /// encrypted with; == compares the plain values.
    /// </summary>
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        private static string cryptoKey = "4441";

        private string currentCryptoKey;
        private string hiddenValue;

        private ObscuredString(string value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = EncryptDecrypt(value, currentCryptoKey);
        }

        /// <summary>Key used for values created from now on.</summary>
        public static void SetNewCryptoKey(string newKey)
        {
            cryptoKey = newKey;
        }

        /// <summary>XOR of each char with the key (the current one when key is empty); applying it twice gives the value back.</summary>
        public static string EncryptDecrypt(string value, string key)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(key))
            {
                key = cryptoKey;
            }

            int keyLength = key.Length;
            char[] result = new char[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                result[i] = (char)(value[i] ^ key[i % keyLength]);
            }
            return new string(result);
        }

        private string InternalDecrypt()
        {
            return EncryptDecrypt(hiddenValue, currentCryptoKey);
        }

        public static implicit operator ObscuredString(string value)
        {
            if (value == null)
            {
                return null;
            }
            return new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            if (ReferenceEquals(value, null))
            {
                return null;
            }
            return value.InternalDecrypt();
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return string.Equals(a.InternalDecrypt(), b.InternalDecrypt());
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ObscuredString);
        }

        public bool Equals(ObscuredString value)
        {
            if (ReferenceEquals(value, null))
            {
                return false;
            }
            return string.Equals(InternalDecrypt(), value.InternalDecrypt());
        }

        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }

        public override string ToString()
        {
            return InternalDecrypt();
        }
    }
}
