// Stand-in for UnityEngine.Object (Unity engine): names, instance ids, Unity's null for destroyed objects,
// Destroy at the end of the frame, DontDestroyOnLoad, Instantiate (deep clone of a GameObject tree) and FindObject(s)OfType.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Only two members are defined here. Unity's HideFlags also has None, HideInHierarchy,
    /// HideInInspector, NotEditable and others, so other combinations cast to this type have no
    /// name.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_NextInstanceID;

        int m_InstanceID;
        string m_Name;
        internal bool m_Destroyed;
        internal bool m_BeingDestroyed;

        public Object()
        {
            m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
        }

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetNameInternal()
        {
            return m_Name ?? string.Empty;
        }

        internal virtual void SetNameInternal(string value)
        {
            m_Name = value;
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        public override string ToString()
        {
            if (m_Destroyed)
            {
                return "null";
            }
            return name + " (" + GetType().FullName + ")";
        }

        // Unity's null: a destroyed Object compares equal to null and is false.
        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = IsNull(lhs);
            bool rhsNull = IsNull(rhs);
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (lhsNull || rhsNull)
            {
                return false;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        // A shallow copy with a new instance id, for assets (Material, ScriptableObject, ...).
        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
            copy.m_Destroyed = false;
            copy.m_BeingDestroyed = false;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Lifecycle.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            Lifecycle.DestroyNow(obj, allowDestroyingAssets);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Lifecycle.DontDestroyOnLoad(target);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = Lifecycle.FindObjects(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> found = Lifecycle.FindObjects(typeof(T), false);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Lifecycle.FindObjects(type, false).ToArray();
        }
    }

    // Stand-in for UnityEngine.UnityException (Unity engine).
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }
}
