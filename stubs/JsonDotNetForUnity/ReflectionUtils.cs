// Stand-in for ReflectionUtils (Json.NET's reflection helpers inside JSON .NET for Unity, internal in the real package): reads and writes a field or property by reflection.
using System;
using System.Reflection;

namespace Newtonsoft.Json.Utilities
{
    public static class ReflectionUtils
    {
        public static object GetMemberValue(MemberInfo member, object target)
        {
            if (member == null)
            {
                throw new ArgumentNullException("member");
            }

            switch (member.MemberType)
            {
                case MemberTypes.Field:
                    return ((FieldInfo)member).GetValue(target);
                case MemberTypes.Property:
                    return ((PropertyInfo)member).GetValue(target, null);
                default:
                    throw new ArgumentException("Member '" + member.Name + "' is neither a field nor a property.", "member");
            }
        }

        public static void SetMemberValue(MemberInfo member, object target, object value)
        {
            if (member == null)
            {
                throw new ArgumentNullException("member");
            }

            switch (member.MemberType)
            {
                case MemberTypes.Field:
                    ((FieldInfo)member).SetValue(target, value);
                    break;
                case MemberTypes.Property:
                    ((PropertyInfo)member).SetValue(target, value, null);
                    break;
                default:
                    throw new ArgumentException("Member '" + member.Name + "' is neither a field nor a property.", "member");
            }
        }
    }
}
