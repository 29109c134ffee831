// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (Anti-Cheat Toolkit 1.x): an int kept XOR-encrypted with a crypto key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Each value keeps the key it was encrypted with, so changing the key later only affects
    /// values made after the change. default(ObscuredInt) reads as 0.
    /// </summary>
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private static int cryptoKey = 444444;

        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = value ^ cryptoKey;
        }

        /// <summary>Key used for values created from now on.</summary>
        public static void SetNewCryptoKey(int newKey)
        {
            cryptoKey = newKey;
        }

        private int InternalDecrypt()
        {
            return hiddenValue ^ currentCryptoKey;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.InternalDecrypt();
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.InternalDecrypt() + 1);
        }

        public static ObscuredInt operator --(ObscuredInt input)
        {
            return new ObscuredInt(input.InternalDecrypt() - 1);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ObscuredInt))
            {
                return false;
            }
            return Equals((ObscuredInt)obj);
        }

        public bool Equals(ObscuredInt obj)
        {
            return InternalDecrypt() == obj.InternalDecrypt();
        }

        public override int GetHashCode()
        {
            return InternalDecrypt().GetHashCode();
        }

        public override string ToString()
        {
            return InternalDecrypt().ToString();
        }

        public string ToString(string format)
        {
            return InternalDecrypt().ToString(format);
        }
    }
}
