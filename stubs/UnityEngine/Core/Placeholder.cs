// The placeholder rule of the Unity stand-in (no Unity counterpart; it stands in for the scenes and prefabs that are not
// here): a GameObject named after the asset, carrying the game component of that name if one exists, whose unset
// serialized references get blank objects of the field's type, to a small depth; what the prefab held is grown when the
// game asks for it (components, children); an empty array or list of art or of parts (game components,
// UI widgets) holds blank elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholder
    {
        // How many levels of blank components below the placeholder's own component get their references filled.
        public const int FillDepth = 4;

        // How many blank elements an empty serialized array or list of art or of objects holds, and how many blank children a
        // GetComponentsInChildren that finds none on a placeholder grows: enough for the highest index the game reads.
        public const int BlankElements = 10;

        // How many blank children an empty serialized array or list of game components or UI widgets holds (the parts
        // a prefab lists: mission boxes, order slots): enough for the highest index the game reads with the shipped data.
        // Fewer than BlankElements, as the game plays over all of them (an order is as long as its slots).
        public const int BlankParts = 3;

        // When true, GetComponent(s)(InChildren/InParent) of an engine display component (a renderer, AudioSource,
        // Animator, ParticleSystem, CanvasGroup, RectTransform or a UnityEngine.UI component), a Collider2D, a Rigidbody2D or a
        // concrete game component on a placeholder object that lacks it adds a blank one, as the real prefab would
        // have carried it. Cameras and the marks of a map's theme are never added this way, nor a game component that
        // shares a game base class with one the object carries, nor one on an empty slot. A game component asked of the
        // other object of a contact that lacks it (a handler's test of what it touched) ends that handler: the layers the
        // objects are on would have kept them apart (Physics2D).
        public static bool AddsMissingEngineComponents = true;

        static readonly HashSet<string> s_ArtTypes = new HashSet<string>
        {
            "UnityEngine.Sprite", "UnityEngine.Texture", "UnityEngine.AudioClip", "UnityEngine.Material",
            "UnityEngine.RuntimeAnimatorController", "UnityEngine.Font", "UnityEngine.Color"
        };

        static readonly HashSet<string> s_AddableEngineTypes = new HashSet<string>
        {
            "UnityEngine.Renderer", "UnityEngine.AudioSource", "UnityEngine.AudioLowPassFilter", "UnityEngine.Animator",
            "UnityEngine.ParticleSystem", "UnityEngine.CanvasGroup", "UnityEngine.RectTransform"
        };

        // The game classes that mark a map's theme, which the game asks a map for only to test which it is: a placeholder
        // map is a plain one, so they are never grown.
        static readonly HashSet<string> s_ThemeMarks = new HashSet<string> { "ElevatorBgController", "ShootingBgController" };

        // The names of the prefabs that a scene object's pools hold ("A[x,y]" in the scene table).
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameObject, string[]> s_PoolNames =
            new System.Runtime.CompilerServices.ConditionalWeakTable<GameObject, string[]>();

        static readonly Dictionary<string, Type> s_ComponentTypes = new Dictionary<string, Type>();
        // While a scene is built: its blank game components, with the field name that made each and the classes whose
        // fields refer to it.
        static List<SceneBlank> s_SceneBlanks;

        class SceneBlank
        {
            internal Component component;
            internal string name;
            internal readonly HashSet<Type> owners = new HashSet<Type>();
        }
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
        // An entry "Holder.field=A" (the path may go on through the holder's filled fields) is put in that field of the
        // scene object carrying Holder: a GameObject field gets the object, hidden (a panel that the holder shows), any
        // other field A's component.
        internal static List<GameObject> CreateMany(IEnumerable<string> names)
        {
            List<GameObject> made = new List<GameObject>();
            List<KeyValuePair<string, GameObject>> placed = new List<KeyValuePair<string, GameObject>>();
            Lifecycle.s_Defer++;
            s_SceneBlanks = new List<SceneBlank>();
            try
            {
                List<Component> components = new List<Component>();
                foreach (string name in names)
                {
                    int equals = name.IndexOf('=');
                    string entry = name.Substring(equals + 1);
                    // "P/A": the object A under a parent object P (built the same way); "A+B": one object named A carrying
                    // the game components A and B; "-A": A starts inactive (the scene keeps it hidden until the code shows it);
                    // "A[x,y]": A's pools hold the prefabs x and y.
                    int slash = entry.LastIndexOf('/');
                    int bracket = entry.IndexOf('[');
                    string[] parts = entry.Substring(slash + 1, (bracket < 0 ? entry.Length : bracket) - slash - 1).TrimStart('-').Split('+');
                    Component component;
                    GameObject go = BuildEmpty(parts[0], out component);
                    go.m_ActiveSelf = entry[slash + 1] != '-';
                    if (bracket > 0)
                    {
                        s_PoolNames.Add(go, entry.Substring(bracket + 1).TrimEnd(']').Split(','));
                    }
                    if (equals > 0)
                    {
                        placed.Add(new KeyValuePair<string, GameObject>(name.Substring(0, equals), go));
                    }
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
                    if (slash > 0)
                    {
                        GameObject parent = BuildEmpty(entry.Substring(0, slash), out component);
                        if (component != null)
                        {
                            components.Add(component);
                        }
                        Lifecycle.AttachRaw(go.transform, parent.transform);
                        go = parent;
                    }
                    made.Add(go);
                }
                foreach (Component component in components)
                {
                    FillFields(component, FillDepth);
                }
                foreach (KeyValuePair<string, GameObject> place in placed)
                {
                    Place(place.Key.Split('.'), place.Value, components);
                }
            }
            finally
            {
                Lifecycle.s_Defer--;
                s_SceneBlanks = null;
            }
            foreach (GameObject go in made)
            {
                Lifecycle.ActivateTree(go);
            }
            return made;
        }

        // Puts the object in the field at the end of the path, which starts at the scene object carrying the named class;
        // the blank that the field held goes.
        static void Place(string[] path, GameObject go, List<Component> components)
        {
            object holder = components.Find(c => c.GetType().Name == path[0]);
            for (int i = 1; holder != null && i < path.Length; i++)
            {
                FieldInfo f = holder.GetType().GetField(path[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null || i < path.Length - 1)
                {
                    holder = f == null ? null : f.GetValue(holder);
                    continue;
                }
                object value = f.GetValue(holder);
                GameObject blank = value is Component ? ((Component)value).gameObject : value as GameObject;
                bool hidden = f.FieldType == typeof(GameObject);
                f.SetValue(holder, hidden ? (object)go : go.GetOwnComponent(f.FieldType));
                go.m_ActiveSelf = !hidden;
                if (blank != null && blank.name == path[i] && holder is Component && ReferenceEquals(blank.transform.parent, ((Component)holder).transform))
                {
                    Object.DestroyImmediate(blank);
                }
            }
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
            // "<X>Group" holds as its first child the placeholder of X, carrying the game class named X, or else the one
            // named by X's last words ("PeabodyPlayer": Player).
            Type memberType = null;
            string member = name.Length > 5 && name.EndsWith("Group", StringComparison.Ordinal) ? name.Substring(0, name.Length - 5) : string.Empty;
            for (int i = 0; i < member.Length && memberType == null; i++)
            {
                if (i == 0 || char.IsUpper(member[i]))
                {
                    memberType = FindComponentType(member.Substring(i));
                    memberType = memberType != null && FieldRules.IsEngineType(memberType) ? null : memberType;
                }
            }
            if (memberType != null)
            {
                GameObject memberObject = NewChild(memberType.Name, go.m_Transform);
                FillFields(memberObject.AddComponent(memberType), FillDepth);
            }
            return go;
        }

        internal static Component AddMissing(GameObject go, Type type)
        {
            Type added = AddableType(type);
            if (!AddsMissingEngineComponents || go.m_Destroyed || go.m_BeingDestroyed || added == null || CarriesKin(go, added)
                || !FieldRules.IsEngineType(added) && IsEmptySlot(go))
            {
                return null;
            }
            if (!FieldRules.IsEngineType(added) && Physics2D.IsContactOther(go))
            {
                throw new Physics2D.ContactNotMeant();
            }
            Component component;
            int children = go.m_Transform.m_Children.Count;
            Lifecycle.s_Defer++;
            if (go.m_IsAsset)
            {
                Lifecycle.s_CreatingAsset++;
            }
            try
            {
                component = go.AddComponent(added);
                if (component != null && !FieldRules.IsEngineType(added))
                {
                    FillFields(component, FillDepth);
                }
                GiveBlankSprite(component);
                // A grown body is kinematic: the game moves it.
                Rigidbody2D body = component as Rigidbody2D;
                if (body != null)
                {
                    body.bodyType = RigidbodyType2D.Kinematic;
                }
            }
            finally
            {
                Lifecycle.s_Defer--;
                if (go.m_IsAsset)
                {
                    Lifecycle.s_CreatingAsset--;
                }
            }
            // Only what was just made wakes: the new component, then the children its references got.
            Lifecycle.ActivateAdded(component);
            for (int i = children; i < go.m_Transform.m_Children.Count; i++)
            {
                Lifecycle.ActivateTree(go.m_Transform.m_Children[i].m_GameObject);
            }
            return component;
        }

        // A blank SpriteRenderer carries a blank sprite named after its object.
        static void GiveBlankSprite(Component component)
        {
            SpriteRenderer spriteRenderer = component as SpriteRenderer;
            if (spriteRenderer != null && spriteRenderer.sprite == null)
            {
                spriteRenderer.sprite = (Sprite)AssetFactory.Blank(typeof(Sprite), component.gameObject.name);
            }
        }

        // A blank Canvas renders through the camera that the scene gives it: one of its own, off until the game renders
        // with it.
        static void GiveWorldCamera(Component component)
        {
            Canvas canvas = component as Canvas;
            if (canvas != null && canvas.worldCamera == null)
            {
                canvas.worldCamera = NewChild("worldCamera", canvas.transform).AddComponent<Camera>();
                canvas.worldCamera.enabled = false;
            }
        }

        // An object is one of a kind (one enemy, one player): it grows no game component that shares a game base class
        // with one it carries.
        static bool CarriesKin(GameObject go, Type type)
        {
            if (FieldRules.IsEngineType(type))
            {
                return false;
            }
            foreach (Component c in go.m_Components)
            {
                for (Type t = c.GetType(); t != null && !FieldRules.IsEngineType(t); t = t.BaseType)
                {
                    if (!c.m_Destroyed && t.IsAssignableFrom(type))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // An empty slot's placeholder (named so, as its field: schematicItemEmptyPrefab) and its clones carry no game
        // component, as the slot's prefab holds none.
        static bool IsEmptySlot(GameObject go)
        {
            return go.name.Contains("Empty");
        }

        // GetComponentsInChildren that finds none on a placeholder: blank children, each carrying one.
        internal static void GrowInChildren(GameObject go, Type type, List<Component> into)
        {
            if (!AddsMissingEngineComponents || AddableType(type) == null || go.m_Destroyed || go.m_BeingDestroyed)
            {
                return;
            }
            for (int i = 0; i < BlankElements; i++)
            {
                Component c = AddMissing(NewChild(type.Name + i, go.m_Transform), type);
                if (c != null)
                {
                    into.Add(c);
                }
            }
        }

        // GetChild past a placeholder's children: blank children up to that index.
        internal static void GrowChildren(Transform parent, int index)
        {
            if (!AddsMissingEngineComponents || parent.m_GameObject.m_Destroyed)
            {
                return;
            }
            while (parent.m_Children.Count <= index)
            {
                Lifecycle.ActivateTree(NewChild(parent.m_GameObject.name + "Child" + parent.m_Children.Count, parent));
            }
        }

        // The component class to add for an asked type, or null: a Collider2D asked as such is a box of Unity's default size.
        static Type AddableType(Type type)
        {
            if (type == typeof(Collider2D))
            {
                return typeof(BoxCollider2D);
            }
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || typeof(Camera).IsAssignableFrom(type) || s_ThemeMarks.Contains(type.Name)
                || typeof(Transform).IsAssignableFrom(type) && type != typeof(RectTransform))
            {
                return null;
            }
            if (!FieldRules.IsEngineType(type) || type.Namespace == "UnityEngine.UI" || typeof(Collider2D).IsAssignableFrom(type) || type == typeof(Rigidbody2D))
            {
                return type;
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (s_AddableEngineTypes.Contains(t.FullName))
                {
                    return type;
                }
            }
            return null;
        }

        // A blank element of art: a blank asset, or a clear colour.
        static object BlankArt(Type type, string name)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : AssetFactory.Blank(type, name);
        }

        static bool IsArt(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (s_ArtTypes.Contains(t.FullName))
                {
                    return true;
                }
            }
            return false;
        }

        // A popup (the game's BasePopup or a subclass): the scene keeps it hidden until the code shows it.
        static bool IsPopup(Type type)
        {
            return FieldRules.IsGameClass(type, "BasePopup");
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
                Component c = t.gameObject.GetOwnComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        static Transform FindAncestorNamed(string name, Transform from)
        {
            for (Transform t = from.m_Parent; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.name == name)
                {
                    return t;
                }
            }
            return null;
        }

        // In a scene, a field of a game component type that another class's field already got a blank for refers to
        // that blank (the one made for a field of the same name first): the scene's objects share their panels. Each
        // class refers this way to a blank once; its other fields of the type get their own. A popup's own parts are its
        // own: they are neither shared nor share.
        static Component FindSceneBlank(Type type, string name, Type owner)
        {
            if (s_SceneBlanks == null || FieldRules.IsEngineType(type) || IsPopup(owner) || IsPool(type))
            {
                return null;
            }
            SceneBlank found = null;
            foreach (SceneBlank blank in s_SceneBlanks)
            {
                if (type.IsInstanceOfType(blank.component) && !blank.owners.Contains(owner) && !blank.owners.Any(IsPopup)
                    && (found == null || blank.name == name && found.name != name))
                {
                    found = blank;
                }
            }
            if (found == null)
            {
                return null;
            }
            found.owners.Add(owner);
            return found.component;
        }

        // A live root object carrying a game component of that type, not of a subclass (not for prefabs, which can't refer
        // to scene objects).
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
                    Component c = go.GetOwnComponent(type);
                    if (c != null && c.GetType() == type)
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

        // A component's unset references: first each of its own blanks, then (breadth first) the references of those.
        static void FillFields(Component component, int depth)
        {
            List<KeyValuePair<Component, int>> made = new List<KeyValuePair<Component, int>>();
            foreach (FieldInfo f in FieldRules.GameSerializedFields(component.GetType()))
            {
                if (f.FieldType.IsValueType || !ReferenceEquals(f.GetValue(component), null))
                {
                    continue;
                }
                Transform parent = IsPopup(f.FieldType) ? PopupControllerOf(component, f) ?? component.transform : component.transform;
                object value = HeldThroughReference(component, f, depth, made) ?? MakeValue(f.FieldType, f.Name, parent, depth, made, f.DeclaringType);
                if (value != null)
                {
                    f.SetValue(component, value);
                }
            }
            FillPool(component);
            Physics2D.GiveContact(component);
            foreach (KeyValuePair<Component, int> blank in made)
            {
                FillFields(blank.Key, blank.Value);
            }
        }

        // A blank pool (a component whose serialized list of entries is made from a prefab, a count and whether it
        // grows: the game's ObjectPool) holds, as its prefab's presets would, one growing entry for each prefab that
        // the components on its object and on the one above it refer to, for X on an asset named "<X>Controller", and
        // for each name the scene table gives the scene object it is under.
        static void FillPool(Component pool)
        {
            foreach (FieldInfo f in FieldRules.GameSerializedFields(pool.GetType()))
            {
                IList list = f.GetValue(pool) as IList;
                ConstructorInfo entry = PoolEntry(f);
                if (entry == null || list == null || list.Count > 0)
                {
                    continue;
                }
                Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
                for (Transform t = pool.transform; t != null; t = t.m_Parent)
                {
                    string[] names;
                    if (s_PoolNames.TryGetValue(t.m_GameObject, out names))
                    {
                        foreach (string name in names)
                        {
                            prefabs[name] = CreatePrefab(name);
                        }
                    }
                    if (t == pool.transform || t == pool.transform.m_Parent)
                    {
                        foreach (Component owner in t.m_GameObject.m_Components)
                        {
                            CollectPrefabs(owner, pool.gameObject, prefabs);
                        }
                        // An asset named "<X>Controller" pools the placeholder of X (a weapon controller its weapon).
                        string owned = t.m_GameObject.name.Replace("(Clone)", string.Empty);
                        owned = owned.EndsWith("Controller", StringComparison.Ordinal) ? owned.Substring(0, owned.Length - 10) : string.Empty;
                        if (owned.Length > 0 && t.m_GameObject.m_IsPlaceholder && !prefabs.ContainsKey(owned))
                        {
                            prefabs[owned] = CreatePrefab(owned);
                        }
                    }
                }
                foreach (GameObject prefab in prefabs.Values)
                {
                    list.Add(entry.Invoke(new object[] { prefab, 1, true }));
                }
            }
        }

        // The constructor of a pool's entries (prefab, count, growth) if the field is a list of them.
        static ConstructorInfo PoolEntry(FieldInfo f)
        {
            return f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                ? f.FieldType.GetGenericArguments()[0].GetConstructor(new[] { typeof(GameObject), typeof(int), typeof(bool) })
                : null;
        }

        // A pool is its owner's own: a scene's classes don't share a blank one.
        static bool IsPool(Type type)
        {
            foreach (FieldInfo f in FieldRules.GameSerializedFields(type))
            {
                if (PoolEntry(f) != null)
                {
                    return true;
                }
            }
            return false;
        }

        static void CollectPrefabs(Component owner, GameObject pool, Dictionary<string, GameObject> into)
        {
            if (FieldRules.IsEngineType(owner.GetType()))
            {
                return;
            }
            foreach (FieldInfo f in FieldRules.GameSerializedFields(owner.GetType()))
            {
                object value = f.GetValue(owner);
                IEnumerable many = value as IEnumerable;
                foreach (object one in value is GameObject || many == null ? new[] { value } : many)
                {
                    GameObject prefab = one as GameObject;
                    if (prefab != null && prefab != pool && !into.ContainsKey(prefab.name))
                    {
                        into[prefab.name] = prefab;
                    }
                }
            }
        }

        // In a scene, a holder's only field of a game component type, where one of its other references holds a field of
        // that type, points there, made under that reference (a panel's weaponInfoPanel beside its secondaryWeaponPanel:
        // that WeaponPanel's weaponInfoPanel).
        static object HeldThroughReference(Component holder, FieldInfo field, int depth, List<KeyValuePair<Component, int>> made)
        {
            if (s_SceneBlanks == null || depth <= 0 || FieldRules.IsEngineType(field.FieldType) || !typeof(Component).IsAssignableFrom(field.FieldType))
            {
                return null;
            }
            FieldInfo[] fields = FieldRules.GameSerializedFields(holder.GetType());
            if (Array.FindAll(fields, g => g.FieldType == field.FieldType).Length > 1)
            {
                return null;
            }
            foreach (FieldInfo g in fields)
            {
                Component held = g != field ? g.GetValue(holder) as Component : null;
                if (held == null || held == holder || FieldRules.IsEngineType(held.GetType()))
                {
                    continue;
                }
                foreach (FieldInfo h in FieldRules.GameSerializedFields(held.GetType()))
                {
                    if (h.FieldType == field.FieldType)
                    {
                        object inner = h.GetValue(held) ?? MakeValue(h.FieldType, h.Name, held.transform, depth, made, h.DeclaringType);
                        h.SetValue(held, inner);
                        return inner;
                    }
                }
            }
            return null;
        }

        // A blank's bool field is<Word> is set where the field that made the blank is named after that word, as the scene
        // sets it (primaryWeaponPanel: a WeaponPanel's isPrimaryWeapon).
        static void SetFlagsNamedBy(Component component, string fieldName)
        {
            foreach (FieldInfo f in FieldRules.GameSerializedFields(component.GetType()))
            {
                if (f.FieldType == typeof(bool) && f.Name.Length > 2 && f.Name.StartsWith("is", StringComparison.Ordinal)
                    && fieldName.StartsWith(char.ToLowerInvariant(f.Name[2]) + f.Name.Substring(3), StringComparison.Ordinal))
                {
                    f.SetValue(component, true);
                }
            }
        }

        // A popup stands under the popup controller that shows it: of its holder's PopupController fields, the one named
        // after the first word of the [Header] above the popup's field ("Upper Popups": upperPopupController), else the
        // only one.
        static Transform PopupControllerOf(Component holder, FieldInfo popupField)
        {
            FieldInfo[] fields = FieldRules.GameSerializedFields(holder.GetType());
            string header = string.Empty;
            foreach (FieldInfo f in fields)
            {
                HeaderAttribute h = (HeaderAttribute)Attribute.GetCustomAttribute(f, typeof(HeaderAttribute));
                header = h != null ? h.header : header;
                if (f == popupField)
                {
                    break;
                }
            }
            string name = header.Split(' ')[0].ToLowerInvariant() + "PopupController";
            List<Component> controllers = new List<Component>();
            foreach (FieldInfo f in fields)
            {
                Component c = f.FieldType.Name == "PopupController" ? f.GetValue(holder) as Component : null;
                if (c != null && f.Name == name)
                {
                    return c.transform;
                }
                if (c != null)
                {
                    controllers.Add(c);
                }
            }
            return controllers.Count == 1 ? controllers[0].transform : null;
        }

        static object MakeValue(Type type, string name, Transform parent, int depth, List<KeyValuePair<Component, int>> made, Type owner)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type.IsArray)
            {
                if (type.GetArrayRank() != 1)
                {
                    return null;
                }
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, BlankCount(element, depth));
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(BlankElement(element, name + i, parent, depth, made), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                Type element = type.GetGenericArguments()[0];
                for (int i = 0, count = BlankCount(element, depth); i < count; i++)
                {
                    list.Add(BlankElement(element, name + i, parent, depth, made));
                }
                return list;
            }
            if (type == typeof(AnimationCurve))
            {
                // A blank curve rises straight from 0 to 1 in one second.
                Keyframe start = new Keyframe();
                Keyframe end = new Keyframe();
                end.time = end.value = start.outTangent = end.inTangent = 1f;
                AnimationCurve curve = new AnimationCurve();
                curve.keys = new[] { start, end };
                return curve;
            }
            if (depth <= 0)
            {
                return null;
            }
            // A reference named as an object above the owner (a camera's "cameraParent") is that object.
            Transform above = FindAncestorNamed(name, parent);
            if (above != null && (type == typeof(GameObject) || type == typeof(Transform)))
            {
                return type == typeof(GameObject) ? (object)above.m_GameObject : above;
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
                Component existing = FindAncestorComponent(type, parent) ?? FindRootComponent(type) ?? FindSceneBlank(type, name, owner);
                if (existing != null)
                {
                    return existing;
                }
                Component component = NewBlankComponent(type, name, parent, depth, made);
                if (component != null && s_SceneBlanks != null && !FieldRules.IsEngineType(type))
                {
                    SceneBlank blank = new SceneBlank { component = component, name = name };
                    blank.owners.Add(owner);
                    s_SceneBlanks.Add(blank);
                }
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return AssetFactory.Blank(type, name);
            }
            if (FieldRules.IsSerializableClass(type))
            {
                object instance = FieldRules.NewInstance(type);
                FillPlain(instance, parent, depth - 1, made);
                return instance;
            }
            return null;
        }

        // A blank child carrying a component of that type, its references filled after its owner's.
        static Component NewBlankComponent(Type type, string name, Transform parent, int depth, List<KeyValuePair<Component, int>> made)
        {
            GameObject child = NewChild(name, parent);
            Component component = child.AddComponent(type);
            if (component == null)
            {
                return null;
            }
            GiveBlankSprite(component);
            GiveWorldCamera(component);
            SetFlagsNamedBy(component, name);
            made.Add(new KeyValuePair<Component, int>(component, depth - 1));
            if (IsPopup(type))
            {
                child.m_ActiveSelf = false;
            }
            return component;
        }

        // How many blank elements an empty array or list of that element holds: art and objects, parts, or none.
        static int BlankCount(Type element, int depth)
        {
            return IsArt(element) || element == typeof(GameObject) ? BlankElements : IsPart(element, depth) ? BlankParts : 0;
        }

        // A part that an empty array or list holds: a concrete game component or a UI widget, below the fill depth.
        static bool IsPart(Type type, int depth)
        {
            return depth > 0 && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && (!FieldRules.IsEngineType(type) || type.Namespace == "UnityEngine.UI");
        }

        // An element of an empty array or list: a blank object, blank art, or a blank part of its own.
        static object BlankElement(Type element, string name, Transform parent, int depth, List<KeyValuePair<Component, int>> made)
        {
            if (element == typeof(GameObject))
            {
                return NewChild(name, parent);
            }
            return IsPart(element, depth) ? NewBlankComponent(element, name, parent, depth, made) : BlankArt(element, name);
        }

        // A [Serializable] class held in a serialized field: Unity makes it, with its own fields filled the same way.
        static void FillPlain(object instance, Transform parent, int depth, List<KeyValuePair<Component, int>> made)
        {
            for (Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!FieldRules.IsSerialized(f) || f.FieldType.IsValueType || !ReferenceEquals(f.GetValue(instance), null))
                    {
                        continue;
                    }
                    object value = MakeValue(f.FieldType, f.Name, parent, depth, made, t);
                    if (value != null)
                    {
                        f.SetValue(instance, value);
                    }
                }
            }
        }

        static GameObject NewChild(string name, Transform parent)
        {
            bool asset = parent.m_GameObject.m_IsAsset;
            if (asset)
            {
                Lifecycle.s_CreatingAsset++;
            }
            GameObject child;
            try
            {
                child = new GameObject(name);
            }
            finally
            {
                if (asset)
                {
                    Lifecycle.s_CreatingAsset--;
                }
            }
            child.m_IsPlaceholder = true;
            child.m_SceneHandle = parent.m_GameObject.m_SceneHandle;
            Lifecycle.AttachRaw(child.transform, parent);
            return child;
        }
    }
}
