// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity engine): the Android bridge with no Java behind it; calls and fields answer default values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// There is no Java VM here: Call/Get/GetStatic answer default(T) (null for objects, arrays and
    /// strings, 0 for numbers).
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private static readonly Dictionary<string, Dictionary<string, object>> s_StaticFields = new Dictionary<string, Dictionary<string, object>>();
        private readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            object v;
            if (m_Fields.TryGetValue(fieldName, out v) && v is FieldType)
            {
                return (FieldType)v;
            }
            return default(FieldType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            lock (s_StaticFields)
            {
                Dictionary<string, object> fields;
                object v;
                if (s_StaticFields.TryGetValue(m_ClassName ?? string.Empty, out fields) && fields.TryGetValue(fieldName, out v) && v is FieldType)
                {
                    return (FieldType)v;
                }
            }
            return default(FieldType);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
