// Stand-in for StringUtils (Json.NET's string helpers inside JSON .NET for Unity, internal in the real package): formats a message with the given culture.
using System;

namespace Newtonsoft.Json.Utilities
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
