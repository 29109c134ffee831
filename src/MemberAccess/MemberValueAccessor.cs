/*
 * Reads and writes one field or property through Json.NET's reflection helpers. Any failure
 * becomes a JsonSerializationException that names the member and the target's type and keeps the
 * original exception as its inner exception.
 */
#region Using
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Utilities;
#endregion

namespace MemberAccess
{
  public class MemberValueAccessor{
    private readonly MemberInfo memberInfo;

    public object GetValue(object target)
    {
      try
      {
        return ReflectionUtils.GetMemberValue(memberInfo, target);
      }
      catch (Exception ex)
      {
        throw new JsonSerializationException(StringUtils.FormatWith("Error getting value from '{0}' on '{1}'.", CultureInfo.InvariantCulture, memberInfo.Name, target.GetType()), ex);
      }
    }

    public void SetValue(object target, object value)
    {
      try
      {
        ReflectionUtils.SetMemberValue(memberInfo, target, value);
      }
      catch (Exception ex)
      {
        throw new JsonSerializationException(StringUtils.FormatWith("Error setting value to '{0}' on '{1}'.", CultureInfo.InvariantCulture, memberInfo.Name, target.GetType()), ex);
      }
    }
  }
}
