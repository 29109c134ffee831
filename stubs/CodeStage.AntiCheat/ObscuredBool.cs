// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredBool (Anti-Cheat Toolkit 1.x): a bool kept XOR-encrypted with a crypto key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Each value keeps the key it was encrypted with. default(ObscuredBool) reads as false.
    /// </summary>
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private const byte cryptoKey = 215;

        private byte currentCryptoKey;
        private int hiddenValue;

        private ObscuredBool(bool value)
        {
            currentCryptoKey = cryptoKey;
            hiddenValue = (value ? 1 : 0) ^ cryptoKey;
        }

        private bool InternalDecrypt()
        {
            return (hiddenValue ^ currentCryptoKey) != 0;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.InternalDecrypt();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ObscuredBool))
            {
                return false;
            }
            return Equals((ObscuredBool)obj);
        }

        public bool Equals(ObscuredBool obj)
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
    }
}
