// Instantiate of the Unity stand-in (UnityEngine.Object.Instantiate, Unity engine): clones a GameObject tree and its
// components; each component's fields are copied by reflection (the game's serialized fields, all fields of the
// engine stand-ins), and references to objects inside the cloned tree point to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Which fields Unity serializes (and so copies on Instantiate and fills in a placeholder).
    internal static class FieldRules
    {
        static readonly HashSet<Type> s_CoreTypes = new HashSet<Type>
        {
            typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
            typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject)
        };

        static readonly Dictionary<Type, FieldInfo[]> s_DeclaredCopyFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsCoreType(Type t)
        {
            return s_CoreTypes.Contains(t);
        }

        internal static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        // Whether the type is the game's class of that name or derives from it (the stand-in's rules that name a game class).
        internal static bool IsGameClass(Type type, string name)
        {
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
            {
                if (t.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t != typeof(string);
        }

        static bool IsListType(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            // Every value type counts as serializable in this stub; Unity serializes a custom
            // struct only when it has [Serializable].
            if (t.IsValueType)
            {
                return true;
            }
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                return t.GetArrayRank() == 1 && !e.IsArray && !IsListType(e) && IsSerializableType(e);
            }
            if (IsListType(t))
            {
                Type e = t.GetGenericArguments()[0];
                return !e.IsArray && !IsListType(e) && IsSerializableType(e);
            }
            return IsSerializableClass(t);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                && IsSerializableType(f.FieldType);
        }

        // The fields of type t itself that Instantiate copies: all of an engine stand-in's, the serialized ones of the game's.
        internal static FieldInfo[] DeclaredCopyFields(Type t)
        {
            lock (s_DeclaredCopyFields)
            {
                FieldInfo[] fields;
                if (!s_DeclaredCopyFields.TryGetValue(t, out fields))
                {
                    bool engine = IsEngineType(t);
                    List<FieldInfo> list = new List<FieldInfo>();
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (engine ? !f.IsInitOnly : IsSerialized(f))
                        {
                            list.Add(f);
                        }
                    }
                    fields = list.ToArray();
                    s_DeclaredCopyFields[t] = fields;
                }
                return fields;
            }
        }

        // The serialized fields declared by the game's types in t's hierarchy (engine stand-ins left out).
        internal static FieldInfo[] GameSerializedFields(Type type)
        {
            lock (s_SerializedFields)
            {
                FieldInfo[] fields;
                if (!s_SerializedFields.TryGetValue(type, out fields))
                {
                    List<FieldInfo> list = new List<FieldInfo>();
                    for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
                    {
                        if (IsEngineType(t))
                        {
                            continue;
                        }
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (IsSerialized(f))
                            {
                                list.Add(f);
                            }
                        }
                    }
                    fields = list.ToArray();
                    s_SerializedFields[type] = fields;
                }
                return fields;
            }
        }

        internal static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (Exception)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).m_GameObject;
            }
            if (source == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Lifecycle.s_Defer++;
            try
            {
                root = CloneTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                Transform rt = root.m_Transform;
                Transform st = source.m_Transform;
                if (parent != null)
                {
                    Lifecycle.AttachRaw(rt, parent);
                    if (setPose)
                    {
                        rt.position = position;
                        rt.rotation = rotation;
                    }
                    else if (worldSpace)
                    {
                        Vector3 scale = st.lossyScale;
                        Vector3 parentScale = parent.lossyScale;
                        rt.position = st.position;
                        rt.rotation = st.rotation;
                        rt.m_LocalScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
                    }
                }
                else if (setPose)
                {
                    rt.m_LocalPosition = position;
                    rt.m_LocalRotation = rotation;
                }
                else if (st.m_Parent != null)
                {
                    rt.m_LocalPosition = st.position;
                    rt.m_LocalRotation = st.rotation;
                    rt.m_LocalScale = st.lossyScale;
                }
            }
            finally
            {
                Lifecycle.s_Defer--;
            }
            Lifecycle.ActivateTree(root);
            Object result;
            return map.TryGetValue(original, out result) ? result : root;
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            map[source] = clone;
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.m_IsPlaceholder = source.m_IsPlaceholder;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.hideFlags = source.hideFlags;

            Transform st = source.m_Transform;
            RectTransform srt = st as RectTransform;
            if (srt != null)
            {
                Lifecycle.EnsureRectTransform(clone);
                ((RectTransform)clone.m_Transform).CopyRectFrom(srt);
            }
            Transform ct = clone.m_Transform;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            map[st] = ct;

            foreach (Component c in source.m_Components.ToArray())
            {
                if (c.m_Destroyed || c is Transform)
                {
                    continue;
                }
                Component copy;
                try
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                    continue;
                }
                clone.AttachComponent(copy);
                copy.hideFlags = c.hideFlags;
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                map[c] = copy;
            }

            foreach (Transform child in st.m_Children.ToArray())
            {
                GameObject childClone = CloneTree(child.m_GameObject, map);
                Lifecycle.AttachRaw(childClone.m_Transform, ct);
            }
            return clone;
        }

        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && !FieldRules.IsCoreType(t); t = t.BaseType)
            {
                bool engine = FieldRules.IsEngineType(t);
                foreach (FieldInfo f in FieldRules.DeclaredCopyFields(t))
                {
                    bool skip;
                    object value = CopyValue(f.GetValue(source), engine, map, 0, out skip);
                    if (!skip)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        // skip: the value is not copied (a non-serialized object): the clone keeps what its constructor made.
        static object CopyValue(object value, bool engine, Dictionary<Object, Object> map, int depth, out bool skip)
        {
            skip = false;
            // A null stays null in this stub; Unity's serializer keeps no null in a serializable
            // class, array or list field and gives the clone a new or empty one.
            if (value == null)
            {
                return null;
            }
            Object unityObject = value as Object;
            if (!ReferenceEquals(unityObject, null))
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                {
                    return value;
                }
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = array.GetValue(i);
                    bool skipItem;
                    object itemCopy = CopyValue(item, engine, map, depth + 1, out skipItem);
                    copy.SetValue(skipItem ? item : itemCopy, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    bool skipItem;
                    object itemCopy = CopyValue(item, engine, map, depth + 1, out skipItem);
                    list.Add(skipItem ? item : itemCopy);
                }
                return list;
            }
            if (!engine && depth < 10 && FieldRules.IsSerializableClass(t))
            {
                object copy = FieldRules.NewInstance(t);
                for (Type level = t; level != null && level != typeof(object); level = level.BaseType)
                {
                    foreach (FieldInfo f in level.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!FieldRules.IsSerialized(f))
                        {
                            continue;
                        }
                        bool skipField;
                        object fieldCopy = CopyValue(f.GetValue(value), false, map, depth + 1, out skipField);
                        if (!skipField)
                        {
                            f.SetValue(copy, fieldCopy);
                        }
                    }
                }
                return copy;
            }
            skip = true;
            return null;
        }
    }
}
