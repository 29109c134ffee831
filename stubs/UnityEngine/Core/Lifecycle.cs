// Engine core of the Unity stand-in (no Unity counterpart): the live object registry, the MonoBehaviour lifecycle
// (Awake, OnEnable, Start, Update, ...), activation, parenting, Destroy at the end of the frame and SendMessage by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The message methods a type declares, found by name at any visibility through its base classes (cached per type).
    internal sealed class MessageTable
    {
        static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();

        readonly Type m_Type;
        readonly Dictionary<string, MethodInfo[]> m_ByName = new Dictionary<string, MethodInfo[]>();

        public readonly MethodInfo Awake;
        public readonly MethodInfo Start;
        public readonly MethodInfo Update;
        public readonly MethodInfo LateUpdate;
        public readonly MethodInfo FixedUpdate;
        public readonly MethodInfo OnEnable;
        public readonly MethodInfo OnDisable;
        public readonly MethodInfo OnDestroy;
        public readonly MethodInfo OnApplicationQuit;

        MessageTable(Type type)
        {
            m_Type = type;
            Awake = Find("Awake", 0, false);
            Start = Find("Start", 0, false);
            Update = Find("Update", 0, false);
            LateUpdate = Find("LateUpdate", 0, false);
            FixedUpdate = Find("FixedUpdate", 0, false);
            OnEnable = Find("OnEnable", 0, false);
            OnDisable = Find("OnDisable", 0, false);
            OnDestroy = Find("OnDestroy", 0, false);
            OnApplicationQuit = Find("OnApplicationQuit", 0, false);
        }

        public static MessageTable For(Type type)
        {
            lock (s_Tables)
            {
                MessageTable table;
                if (!s_Tables.TryGetValue(type, out table))
                {
                    table = new MessageTable(type);
                    s_Tables[type] = table;
                }
                return table;
            }
        }

        // Instance methods of that name, the most derived first; the engine's own base classes are not searched.
        public MethodInfo[] Methods(string name)
        {
            MethodInfo[] found;
            lock (m_ByName)
            {
                if (m_ByName.TryGetValue(name, out found))
                {
                    return found;
                }
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = m_Type; t != null && !FieldRules.IsCoreType(t); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract)
                    {
                        list.Add(m);
                    }
                }
            }
            found = list.ToArray();
            lock (m_ByName)
            {
                m_ByName[name] = found;
            }
            return found;
        }

        // The first method of that name taking parameterCount arguments (or, if fewerAllowed, also any other count of 0 or 1).
        public MethodInfo Find(string name, int parameterCount, bool otherCountAllowed)
        {
            MethodInfo[] methods = Methods(name);
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == parameterCount)
                {
                    return m;
                }
            }
            if (otherCountAllowed)
            {
                foreach (MethodInfo m in methods)
                {
                    if (m.GetParameters().Length <= 1)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }

    internal static class Lifecycle
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_TimedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly object[] s_NoArgs = new object[0];
        static bool s_NeedsCompact;
        static readonly HashSet<Type> s_Adding = new HashSet<Type>();

        // While above zero, new objects get no Awake/OnEnable yet (a tree being built); the builder activates it after.
        internal static int s_Defer;
        // While above zero, new GameObjects are assets (prefabs): not in a scene, never sent messages.
        internal static int s_CreatingAsset;

        internal static void RegisterGameObject(GameObject go)
        {
            if (s_CreatingAsset > 0)
            {
                go.m_IsAsset = true;
                return;
            }
            go.m_SceneHandle = SceneManager.HandleForNewObjects;
            s_GameObjects.Add(go);
        }

        static void Compact()
        {
            if (s_NeedsCompact)
            {
                s_GameObjects.RemoveAll(g => g.m_Destroyed);
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
                s_NeedsCompact = false;
            }
        }

        internal static GameObject[] LiveGameObjects()
        {
            Compact();
            return s_GameObjects.ToArray();
        }

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            Compact();
            List<Object> result = new List<Object>();
            if (type == null)
            {
                return result;
            }
            bool wantGameObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (wantGameObjects)
                {
                    result.Add(go);
                    if (firstOnly)
                    {
                        return result;
                    }
                }
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                        if (firstOnly)
                        {
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        // Calls a message method; an exception from game code is logged, as Unity does, and the loop goes on.
        internal static object Call(Object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args ?? s_NoArgs, null);
            }
            catch (Physics2D.ContactNotMeant)
            {
                return null;
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        static void Send(Object target, MethodInfo method)
        {
            if (method != null)
            {
                Call(target, method, s_NoArgs);
            }
        }

        // ---- components and activation

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null)
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (!typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for \"" + type.Name + "\" which is not a Unity engine type.");
                return null;
            }
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("Cannot add component of type '" + type.Name + "' because it is abstract. Add component of type that is derived from '" + type.Name + "' instead.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                {
                    EnsureRectTransform(go);
                }
                return go.m_Transform;
            }
            s_Adding.Add(type);
            try
            {
                foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    {
                        if (needed != null && !needed.IsAssignableFrom(type) && !needed.IsAbstract && !s_Adding.Contains(needed) && go.GetOwnComponent(needed) == null)
                        {
                            AddComponent(go, needed);
                        }
                    }
                }
            }
            finally
            {
                s_Adding.Remove(type);
            }
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (MissingMethodException)
            {
                Debug.LogError("AddComponent: " + type.Name + " has no parameterless constructor.");
                return null;
            }
            go.AttachComponent(component);
            if (s_Defer == 0 && go.IsLive && go.activeInHierarchy)
            {
                ActivateComponent(component);
            }
            return component;
        }

        // Replaces the Transform with a RectTransform, keeping its place, values and children (as Unity does).
        internal static void EnsureRectTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            if (old is RectTransform)
            {
                return;
            }
            RectTransform rt = new RectTransform();
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int index = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[index] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            rt.m_GameObject = go;
            rt.m_Awoken = old.m_Awoken;
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
        }

        // Awake and OnEnable of one component added to a live active object outside a tree being built.
        internal static void ActivateAdded(Component c)
        {
            if (c != null && s_Defer == 0 && IsLiveActive(c.m_GameObject))
            {
                ActivateComponent(c);
            }
        }

        static bool IsLiveActive(GameObject go)
        {
            return go.IsLive && go.activeInHierarchy;
        }

        static void ActivateComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed)
            {
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    s_Behaviours.Add(mb);
                }
                Send(c, c.Messages.Awake);
                if (!IsLiveActive(go))
                {
                    return;
                }
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Enabled && !b.m_EnableCalled && !b.m_Destroyed)
            {
                b.m_EnableCalled = true;
                Send(b, b.Messages.OnEnable);
            }
        }

        // Awake (first time) and OnEnable for every component of a tree that is now active in the hierarchy.
        internal static void ActivateTree(GameObject go)
        {
            if (s_Defer > 0 || go == null)
            {
                return;
            }
            ActivateRecursive(go);
        }

        static void ActivateRecursive(GameObject go)
        {
            if (!IsLiveActive(go))
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                ActivateComponent(c);
                if (!IsLiveActive(go))
                {
                    return;
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    ActivateRecursive(child.m_GameObject);
                }
            }
        }

        // OnDisable for the object's enabled behaviours; their coroutines stop, and on destroy their Invokes too.
        static void DisableComponents(GameObject go, bool cancelInvokes)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                DisableComponent(c, cancelInvokes);
            }
        }

        // OnDisable for an enabled behaviour; its coroutines stop, and on destroy its Invokes too.
        static void DisableComponent(Component c, bool cancelInvokes)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Send(b, b.Messages.OnDisable);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                CoroutineRunner.StopAll(mb);
                if (cancelInvokes)
                {
                    Invoker.Cancel(mb, null);
                }
            }
        }

        // OnDisable for a tree that was active and is not any more; its coroutines stop.
        static void DeactivateRecursive(GameObject go)
        {
            DisableComponents(go, false);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    DeactivateRecursive(child.m_GameObject);
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value)
            {
                return;
            }
            if (!go.IsLive)
            {
                go.m_ActiveSelf = value;
                return;
            }
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            bool now = go.activeInHierarchy;
            if (was && !now)
            {
                DeactivateRecursive(go);
            }
            else if (!was && now)
            {
                ActivateTree(go);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value)
            {
                return;
            }
            b.m_Enabled = value;
            GameObject go = b.m_GameObject;
            if (b.m_Destroyed || go == null || !go.IsLive)
            {
                return;
            }
            if (value)
            {
                if (s_Defer == 0 && b.m_Awoken && !b.m_EnableCalled && go.activeInHierarchy)
                {
                    b.m_EnableCalled = true;
                    Send(b, b.Messages.OnEnable);
                }
            }
            else if (b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Send(b, b.Messages.OnDisable);
            }
        }

        // ---- hierarchy

        internal static void AttachRaw(Transform child, Transform parent)
        {
            child.m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(child);
            }
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, t.m_Parent))
            {
                return;
            }
            if (parent != null && parent.IsChildOf(t))
            {
                Debug.LogError("Cannot set the parent of '" + t.name + "' to itself or one of its children.");
                return;
            }
            GameObject go = t.m_GameObject;
            bool live = go.IsLive;
            bool was = live && go.activeInHierarchy;
            Vector3 worldPosition = t.position;
            Quaternion worldRotation = t.rotation;
            Vector3 worldScale = t.lossyScale;
            int sceneHandle = t.root.m_GameObject.m_SceneHandle;

            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            t.m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(t);
            }
            else
            {
                go.m_SceneHandle = sceneHandle;
                if (live)
                {
                    s_GameObjects.Remove(go);
                    s_GameObjects.Add(go);
                }
            }
            if (worldPositionStays)
            {
                t.position = worldPosition;
                t.rotation = worldRotation;
                Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
                t.m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (live)
            {
                bool now = go.activeInHierarchy;
                if (was && !now)
                {
                    DeactivateRecursive(go);
                }
                else if (!was && now)
                {
                    ActivateTree(go);
                }
            }
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        static List<GameObject> RootsOf(int sceneHandle)
        {
            Compact();
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_GameObjects)
            {
                if (go.m_Transform.m_Parent == null && go.m_SceneHandle == sceneHandle)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        internal static int GetSiblingIndex(Transform t)
        {
            if (t.m_Parent != null)
            {
                return t.m_Parent.m_Children.IndexOf(t);
            }
            GameObject go = t.m_GameObject;
            return go.IsLive ? Math.Max(0, RootsOf(go.m_SceneHandle).IndexOf(go)) : 0;
        }

        internal static void SetSiblingIndex(Transform t, int index)
        {
            if (t.m_Parent != null)
            {
                List<Transform> siblings = t.m_Parent.m_Children;
                siblings.Remove(t);
                siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), t);
                return;
            }
            GameObject go = t.m_GameObject;
            if (!go.IsLive)
            {
                return;
            }
            List<GameObject> roots = RootsOf(go.m_SceneHandle);
            roots.Remove(go);
            s_GameObjects.Remove(go);
            if (index >= roots.Count)
            {
                s_GameObjects.Add(go);
            }
            else
            {
                s_GameObjects.Insert(s_GameObjects.IndexOf(roots[Math.Max(0, index)]), go);
            }
        }

        // ---- destruction

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                s_TimedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
            else
            {
                s_DestroyQueue.Add(obj);
            }
        }

        internal static void ProcessTimedDestroys()
        {
            if (s_TimedDestroys.Count == 0)
            {
                return;
            }
            float now = Time.time;
            foreach (KeyValuePair<Object, float> pair in s_TimedDestroys.ToArray())
            {
                if (pair.Value <= now)
                {
                    s_TimedDestroys.Remove(pair);
                    s_DestroyQueue.Add(pair.Key);
                }
            }
        }

        internal static void ProcessDestroyQueue()
        {
            for (int guard = 0; s_DestroyQueue.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj, false);
                }
            }
            Compact();
        }

        internal static void DestroyNow(Object obj, bool allowDestroyingAssets)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.m_IsAsset && !allowDestroyingAssets)
                {
                    Debug.LogError("Destroying assets is not permitted to avoid data loss.\nIf you really want to remove an asset use DestroyImmediate (theObject, true);");
                    return;
                }
                DestroyGameObject(go);
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + component.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                    return;
                }
                DestroyComponent(component);
                return;
            }
            if (obj.m_BeingDestroyed)
            {
                return;
            }
            obj.m_BeingDestroyed = true;
            if (obj is ScriptableObject)
            {
                MessageTable messages = MessageTable.For(obj.GetType());
                Send(obj, messages.OnDisable);
                Send(obj, messages.OnDestroy);
            }
            obj.m_Destroyed = true;
        }

        static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectTree(child.m_GameObject, into);
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_BeingDestroyed)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            CollectTree(go, all);
            foreach (GameObject g in all)
            {
                g.m_BeingDestroyed = true;
            }
            if (go.IsLive)
            {
                foreach (GameObject g in all)
                {
                    DisableComponents(g, true);
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c.m_Awoken && !c.m_BeingDestroyed)
                        {
                            c.m_BeingDestroyed = true;
                            Send(c, c.Messages.OnDestroy);
                        }
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components)
                {
                    c.m_BeingDestroyed = true;
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            }
            Transform t = go.m_Transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
            }
            s_NeedsCompact = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_BeingDestroyed)
            {
                return;
            }
            c.m_BeingDestroyed = true;
            GameObject go = c.m_GameObject;
            if (go != null && go.IsLive)
            {
                DisableComponent(c, true);
                if (c.m_Awoken)
                {
                    Send(c, c.Messages.OnDestroy);
                }
            }
            c.m_Destroyed = true;
            if (go != null)
            {
                go.m_Components.Remove(c);
            }
            s_NeedsCompact = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).m_GameObject;
            }
            if (go == null || !go.IsLive)
            {
                return;
            }
            go.m_Transform.root.m_GameObject.m_SceneHandle = SceneManager.DontDestroyOnLoadHandle;
        }

        // Loading a scene: every root that is not DontDestroyOnLoad goes, with OnDisable and OnDestroy.
        internal static void DestroySceneObjects()
        {
            ProcessDestroyQueue();
            foreach (GameObject go in LiveGameObjects())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_SceneHandle != SceneManager.DontDestroyOnLoadHandle)
                {
                    DestroyGameObject(go);
                }
            }
            ProcessDestroyQueue();
        }

        // Reset: every object goes (their OnDisable/OnDestroy run), then whatever those made is dropped too.
        internal static void DestroyAll()
        {
            for (int pass = 0; pass < 3; pass++)
            {
                GameObject[] all = LiveGameObjects();
                if (all.Length == 0)
                {
                    break;
                }
                foreach (GameObject go in all)
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                    {
                        DestroyGameObject(go);
                    }
                }
                s_DestroyQueue.Clear();
                s_TimedDestroys.Clear();
            }
            foreach (GameObject go in s_GameObjects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_TimedDestroys.Clear();
            s_NeedsCompact = false;
            s_Defer = 0;
            s_CreatingAsset = 0;
        }

        // ---- frame phases

        static bool CanRun(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject != null && mb.m_GameObject.IsLive && mb.m_GameObject.activeInHierarchy;
        }

        // Start, once, before a behaviour's first Update (also for behaviours that a Start made).
        internal static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (!mb.m_Started && CanRun(mb))
                    {
                        mb.m_Started = true;
                        any = true;
                        MethodInfo start = mb.Messages.Start;
                        if (start != null)
                        {
                            IEnumerator routine = Call(mb, start, s_NoArgs) as IEnumerator;
                            if (routine != null && CanRun(mb))
                            {
                                CoroutineRunner.Start(mb, routine, "Start");
                            }
                        }
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        static void RunMessage(Func<MessageTable, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started)
                {
                    continue;
                }
                MethodInfo m = pick(mb.Messages);
                if (m != null && CanRun(mb))
                {
                    Call(mb, m, s_NoArgs);
                }
            }
        }

        internal static void RunFixedUpdate()
        {
            RunMessage(t => t.FixedUpdate);
        }

        internal static void RunUpdate()
        {
            RunStarts();
            RunMessage(t => t.Update);
        }

        internal static void RunLateUpdate()
        {
            RunMessage(t => t.LateUpdate);
        }

        // OnApplicationQuit() to every awake script on an active object.
        internal static void SendToAll(Func<MessageTable, MethodInfo> pick, object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                MethodInfo m = pick(mb.Messages);
                if (m != null && !mb.m_Destroyed && mb.m_Awoken && mb.m_GameObject.IsLive && mb.m_GameObject.activeInHierarchy)
                {
                    Call(mb, m, args);
                }
            }
        }

        // ---- messages by name

        static bool SendTo(GameObject go, string methodName, object value, bool hasValue)
        {
            bool received = false;
            // Components of an inactive object get the message here too, unlike Unity, where
            // SendMessage does not reach inactive objects.
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed)
                {
                    continue;
                }
                MethodInfo m = c.Messages.Find(methodName, hasValue ? 1 : 0, true);
                if (m == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] parameters = m.GetParameters();
                object[] args = parameters.Length == 0 ? s_NoArgs : new[] { ConvertArgument(value, parameters[0].ParameterType) };
                Call(c, m, args);
            }
            return received;
        }

        static object ConvertArgument(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            try
            {
                if (type.IsEnum)
                {
                    return Enum.ToObject(type, value);
                }
                return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return value;
            }
        }

        static void NoReceiver(string methodName, SendMessageOptions options, bool received)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            NoReceiver(methodName, options, SendTo(go, methodName, value, hasValue));
        }
    }
}
