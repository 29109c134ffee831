// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity engine): the Android bridge with no Java behind it; calls and fields answer default values.
using System;

namespace UnityEngine
{
    /// <summary>
    /// There is no Java VM here: Call/Get/GetStatic answer default(T) (null for objects, arrays and
    /// strings, 0 for numbers).
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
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
