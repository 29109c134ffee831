/*
 * Holds a public marker string, a static string-to-string cache, and a helper that returns the
 * SHA-1 digest of a byte array.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace StringEncryption
{   
    public class StringCipher
    {
        public static string DefaultMarker = "##__DoNot__##";

        private static Dictionary<string, string> cachedStrings = new Dictionary<string, string>();

        /// <summary>
        /// A SHA-1 digest is always 20 bytes. A new algorithm object is created on each call, so
        /// separate calls share no hash state.
        /// </summary>
        private static byte[] StandardSHA1Hash(byte[] _Buffer)
        {
            HashAlgorithm x = SHA1.Create();
            return x.ComputeHash(_Buffer);
        }
    }
}
