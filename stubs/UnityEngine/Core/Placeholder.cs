// The placeholder rule of the Unity stand-in (no Unity counterpart; it stands in for the scenes and prefabs that are not
// here): a GameObject named after the asset, carrying the game component of that name if one exists, whose unset
// serialized references get blank objects of the field's type, to a small depth. Arrays and lists stay empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholder
    {
        // How many levels of blank components below the placeholder's own component get their references filled.
        public const int FillDepth = 4;

        // When true, GetComponent / GetComponentInChildren of an engine display component (a renderer, AudioSource,
        // Animator, ParticleSystem, CanvasGroup, RectTransform or a UnityEngine.UI component) on a placeholder object
        // that lacks it adds a blank one, as the real prefab would have carried it. Physics, cameras and the game's
        // own components are never added this way.
        public static bool AddsMissingEngineComponents = true;

        static readonly HashSet<string> s_AddableEngineTypes = new HashSet<string>
        {
            "UnityEngine.Renderer", "UnityEngine.AudioSource", "UnityEngine.AudioLowPassFilter", "UnityEngine.Animator",
            "UnityEngine.ParticleSystem", "UnityEngine.CanvasGroup", "UnityEngine.RectTransform"
        };

        static readonly Dictionary<string, Type> s_ComponentTypes = new Dictionary<string, Type>();
        static int s_AssemblyCount;
        static bool s_TriedGameAssembly;

        // A live placeholder in the active scene (Awake and OnEnable run once it is built and filled).
        public static GameObject Create(string assetPath)
        {
            GameObject go;
            Lifecycle.s_Defer++;
            try
            {
                go = Build(assetPath);
            }
            finally
            {
                Lifecycle.s_Defer--;
            }
            Lifecycle.ActivateTree(go);
            return go;
        }

        // A placeholder prefab: an asset, in no scene, sent no messages; Instantiate makes live copies of it.
        public static GameObject CreatePrefab(string assetPath)
        {
            Lifecycle.s_CreatingAsset++;
            Lifecycle.s_Defer++;
            try
            {
                return Build(assetPath);
            }
            finally
            {
                Lifecycle.s_Defer--;
                Lifecycle.s_CreatingAsset--;
            }
        }

        // A scene's objects: all are built and filled before any Awake, as a scene's objects are deserialized first.
        // An entry "A+B" is one object carrying both components (a manager that reads another from its own object).
        // A field of the class of one of them (or of a live root object) refers to that object, not to a blank copy.
        internal static List<GameObject> CreateMany(IEnumerable<string> names)
        {
            List<GameObject> made = new List<GameObject>();
            Lifecycle.s_Defer++;
            try
            {
                List<Component> components = new List<Component>();
                foreach (string entry in names)
                {
                    // "A+B": one object named A carrying the game components A and B.
                    string[] parts = entry.Split('+');
                    Component component;
                    GameObject go = BuildEmpty(parts[0], out component);
                    made.Add(go);
                    if (component != null)
                    {
                        components.Add(component);
                    }
                    for (int i = 1; i < parts.Length; i++)
                    {
                        Type type = FindComponentType(parts[i]);
                        if (type != null)
                        {
                            components.Add(go.AddComponent(type));
                        }
                    }
                }
                foreach (Component component in components)
                {
                    FillFields(component, FillDepth);
                }
            }
            finally
            {
                Lifecycle.s_Defer--;
            }
            foreach (GameObject go in made)
            {
                Lifecycle.ActivateTree(go);
            }
            return made;
        }

        // The asset's name: the last part of the path, without an extension.
        public static string NameOf(string assetPath)
        {
            string name = (assetPath ?? string.Empty).Replace('\\', '/');
            int slash = name.LastIndexOf('/');
            if (slash >= 0)
            {
                name = name.Substring(slash + 1);
            }
            int dot = name.LastIndexOf('.');
            if (dot > 0)
            {
                name = name.Substring(0, dot);
            }
            return name;
        }

        static GameObject Build(string assetPath)
        {
            Component component;
            GameObject go = BuildEmpty(assetPath, out component);
            if (component != null)
            {
                FillFields(component, FillDepth);
            }
            return go;
        }

        static GameObject BuildEmpty(string assetPath, out Component component)
        {
            string name = NameOf(assetPath);
            GameObject go = new GameObject(name);
            go.m_IsPlaceholder = true;
            Type type = FindComponentType(name);
            component = type != null ? go.AddComponent(type) : null;
            return go;
        }

        internal static Component AddMissing(GameObject go, Type type)
        {
            if (!AddsMissingEngineComponents || go.m_Destroyed || go.m_BeingDestroyed || !IsAddable(type))
            {
                return null;
            }
            return go.AddComponent(type);
        }

        static bool IsAddable(Type type)
        {
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || !FieldRules.IsEngineType(type))
            {
                return false;
            }
            if (type.Namespace == "UnityEngine.UI")
            {
                return true;
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (s_AddableEngineTypes.Contains(t.FullName))
                {
                    return true;
                }
            }
            return false;
        }

        // A game component of that type on the object being filled or above it: a prefab's reference back to its owner
        // (a door panel's SceneLoader) points there rather than at a blank copy.
        static Component FindAncestorComponent(Type type, Transform from)
        {
            if (FieldRules.IsEngineType(type))
            {
                return null;
            }
            for (Transform t = from; t != null; t = t.m_Parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        // A live root object carrying a game component of that type (not for prefabs, which can't refer to scene objects).
        static Component FindRootComponent(Type type)
        {
            if (Lifecycle.s_CreatingAsset > 0 || FieldRules.IsEngineType(type))
            {
                return null;
            }
            foreach (GameObject go in Lifecycle.LiveGameObjects())
            {
                if (go.m_Transform.m_Parent == null && !go.m_Destroyed)
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        // The component class of that simple name: the game's (assembly "Game") first, then any other loaded assembly's.
        public static Type FindComponentType(string simpleName)
        {
            if (string.IsNullOrEmpty(simpleName))
            {
                return null;
            }
            Assembly[] assemblies = LoadedAssemblies();
            lock (s_ComponentTypes)
            {
                if (assemblies.Length != s_AssemblyCount)
                {
                    s_ComponentTypes.Clear();
                    s_AssemblyCount = assemblies.Length;
                    Array.Sort(assemblies, (a, b) => Rank(a).CompareTo(Rank(b)));
                    foreach (Assembly assembly in assemblies)
                    {
                        foreach (Type t in TypesOf(assembly))
                        {
                            if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !s_ComponentTypes.ContainsKey(t.Name))
                            {
                                s_ComponentTypes[t.Name] = t;
                            }
                        }
                    }
                }
                Type found;
                return s_ComponentTypes.TryGetValue(simpleName, out found) ? found : null;
            }
        }

        static int Rank(Assembly a)
        {
            string name = a.GetName().Name;
            return name == "Game" ? 0 : a == typeof(Object).Assembly ? 2 : 1;
        }

        static Assembly[] LoadedAssemblies()
        {
            if (!s_TriedGameAssembly)
            {
                s_TriedGameAssembly = true;
                bool loaded = false;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.GetName().Name == "Game")
                    {
                        loaded = true;
                    }
                }
                if (!loaded)
                {
                    try
                    {
                        Assembly.Load(new AssemblyName("Game"));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            List<Assembly> result = new List<Assembly>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string name = a.GetName().Name;
                if (a.IsDynamic || name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
                    || name == "mscorlib" || name == "netstandard" || name.StartsWith("xunit", StringComparison.Ordinal) || name.StartsWith("Newtonsoft", StringComparison.Ordinal))
                {
                    continue;
                }
                result.Add(a);
            }
            return result.ToArray();
        }

        static Type[] TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                List<Type> types = new List<Type>();
                foreach (Type t in e.Types)
                {
                    if (t != null)
                    {
                        types.Add(t);
                    }
                }
                return types.ToArray();
            }
        }

        static void FillFields(Component component, int depth)
        {
            foreach (FieldInfo f in FieldRules.GameSerializedFields(component.GetType()))
            {
                if (f.FieldType.IsValueType || !ReferenceEquals(f.GetValue(component), null))
                {
                    continue;
                }
                object value = MakeValue(f.FieldType, f.Name, component.transform, depth);
                if (value != null)
                {
                    f.SetValue(component, value);
                }
            }
        }

        static object MakeValue(Type type, string name, Transform parent, int depth)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (depth <= 0)
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return NewChild(name, parent);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                GameObject child = NewChild(name, parent);
                if (type == typeof(RectTransform))
                {
                    Lifecycle.EnsureRectTransform(child);
                }
                return child.transform;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
                {
                    return null;
                }
                Component existing = FindAncestorComponent(type, parent) ?? FindRootComponent(type);
                if (existing != null)
                {
                    return existing;
                }
                GameObject child = NewChild(name, parent);
                Component component = child.AddComponent(type);
                if (component == null)
                {
                    return null;
                }
                FillFields(component, depth - 1);
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return AssetFactory.Blank(type, name);
            }
            if (FieldRules.IsSerializableClass(type))
            {
                object instance = FieldRules.NewInstance(type);
                FillPlain(instance, parent, depth - 1);
                return instance;
            }
            return null;
        }

        // A [Serializable] class held in a serialized field: Unity makes it, with its own fields filled the same way.
        static void FillPlain(object instance, Transform parent, int depth)
        {
            for (Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!FieldRules.IsSerialized(f) || f.FieldType.IsValueType || !ReferenceEquals(f.GetValue(instance), null))
                    {
                        continue;
                    }
                    object value = MakeValue(f.FieldType, f.Name, parent, depth);
                    if (value != null)
                    {
                        f.SetValue(instance, value);
                    }
                }
            }
        }

        static GameObject NewChild(string name, Transform parent)
        {
            GameObject child = new GameObject(name);
            child.m_IsPlaceholder = true;
            Lifecycle.AttachRaw(child.transform, parent);
            return child;
        }
    }
}
