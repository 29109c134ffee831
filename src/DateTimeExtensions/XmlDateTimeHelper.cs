/*
 * DateTime helpers for XML output: an extension that formats the local zone's UTC offset for a
 * given moment, and a mapping from DateTimeKind to the XmlDateTimeSerializationMode of the same
 * name.
 */
#region Using
using System;
using System.Globalization;
using System.Xml;
#endregion

namespace DateTimeExtensions
{
  static class XmlDateTimeHelper
  {
    public static string GetLocalOffset(this DateTime d){
      TimeSpan utcOffset = TimeZoneInfo.Local.GetUtcOffset(d);
      // Hours carry an explicit sign and minutes drop theirs. For an offset of -05:30, Hours -5
      // gives "-05" and Minutes -30 gives "30", so the result is "-05:30".
      return utcOffset.Hours.ToString("+00;-00", CultureInfo.InvariantCulture) + ":" + utcOffset.Minutes.ToString("00;00", CultureInfo.InvariantCulture);
    }

    public static XmlDateTimeSerializationMode ToSerializationMode(DateTimeKind kind){
      while (true)
      {
        switch (kind)
        {
          case DateTimeKind.Unspecified:
            return XmlDateTimeSerializationMode.Unspecified;
          case DateTimeKind.Utc:
            return XmlDateTimeSerializationMode.Utc;
          case DateTimeKind.Local:
            return XmlDateTimeSerializationMode.Local;
        }
      }
    }
  }
}
