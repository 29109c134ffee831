// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat (Anti-Cheat Toolkit 1.x): a float whose bits are kept XOR-encrypted with a crypto key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Each value keeps the key it was encrypted with. default(ObscuredFloat) reads as 0.
    /// </summary>
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        private static int cryptoKey = 230887;

        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredFloat(float value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ cryptoKey;
        }

        /// <summary>Key used for values created from now on.</summary>
        public static void SetNewCryptoKey(int newKey)
        {
            cryptoKey = newKey;
        }

        private float InternalDecrypt()
        {
            return BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey);
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.InternalDecrypt();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ObscuredFloat))
            {
                return false;
            }
            return Equals((ObscuredFloat)obj);
        }

        public bool Equals(ObscuredFloat obj)
        {
            return InternalDecrypt().Equals(obj.InternalDecrypt());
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
