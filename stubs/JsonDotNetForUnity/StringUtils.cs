// Stand-in for StringUtils (Json.NET's internal string helpers inside JSON .NET for Unity, under the obfuscated namespace AAAAAAAAAAAAAAAAAAfh): formats a message with the given culture.
using System;

namespace AAAAAAAAAAAAAAAAAAfh
{
    public static class StringUtils
    {
        public static string FormatWith(this string format, IFormatProvider provider, object arg0, object arg1)
        {
            if (format == null)
            {
                throw new ArgumentNullException("format");
            }

            return string.Format(provider, format, arg0, arg1);
        }
    }
}
