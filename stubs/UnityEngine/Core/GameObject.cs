// Stand-in for UnityEngine.GameObject (Unity engine): a live object with its components, active state, tag and layer;
// SetActive sends OnEnable/OnDisable down the tree; Find by name or path, tag queries and messages by name.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_IsPlaceholder;
        internal int m_SceneHandle;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            AttachComponent(m_Transform);
            Lifecycle.RegisterGameObject(this);
        }

        // Live: in a scene (not a prefab asset) and not destroyed.
        internal bool IsLive
        {
            get { return !m_IsAsset && !m_Destroyed; }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        // False for a prefab asset, which is in no scene.
        public bool activeInHierarchy
        {
            get
            {
                if (m_IsAsset)
                {
                    return false;
                }
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any name is taken as a tag in this stub, with null or empty read as "Untagged";
            // Unity throws for a tag that is not defined.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is kept as the layer in this stub; Unity accepts only layers 0 to 31 and
            // logs an error otherwise.
            set { m_Layer = value; }
        }

        public void SetActive(bool value)
        {
            Lifecycle.SetActive(this, value);
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        internal void AttachComponent(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Lifecycle.AddComponent(this, componentType);
        }

        public Component GetComponent(Type type)
        {
            if (type == null)
            {
                return null;
            }
            // On a placeholder object a missing component is added on request; Unity's
            // GetComponent never adds one and gives null.
            return GetOwnComponent(type) ?? (m_IsPlaceholder ? Placeholder.AddMissing(this, type) : null);
        }

        // The component of that type that the object carries, never a grown one.
        internal Component GetOwnComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            object c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)c;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && c is T)
                {
                    results.Add((T)(object)c);
                }
            }
            if (results.Count == 0 && m_IsPlaceholder)
            {
                object added = Placeholder.AddMissing(this, typeof(T));
                if (added != null)
                {
                    results.Add((T)added);
                }
            }
        }

        void CollectOwn(Type type, List<Component> into)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    into.Add(c);
                }
            }
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component found = FindInChildren(type, includeInactive);
            if (found == null && m_IsPlaceholder)
            {
                found = Placeholder.AddMissing(this, type);
            }
            return found;
        }

        Component FindInChildren(Type type, bool includeInactive)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (!includeInactive && !child.m_GameObject.m_ActiveSelf)
                {
                    continue;
                }
                Component found = child.m_GameObject.FindInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            object c = GetComponentInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)c;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            List<Component> list = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, list);
            if (list.Count == 0 && m_IsPlaceholder && (includeInactive || activeInHierarchy))
            {
                Placeholder.GrowInChildren(this, typeof(T), list);
            }
            foreach (Component c in list)
            {
                results.Add((T)(object)c);
            }
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> into)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectOwn(type, into);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (!includeInactive && !child.m_GameObject.m_ActiveSelf)
                {
                    continue;
                }
                child.m_GameObject.CollectInChildren(type, includeInactive, into);
            }
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (go.activeInHierarchy)
                {
                    Component c = go.GetOwnComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            // A root has nothing above it (a clone the game parents afterwards): Unity's answer, null.
            return m_IsPlaceholder && activeInHierarchy && m_Transform.m_Parent != null ? Placeholder.AddMissing(this, type) : null;
        }

        public T GetComponentInParent<T>()
        {
            object c = GetComponentInParent(typeof(T));
            return c == null ? default(T) : (T)c;
        }

        public void SendMessage(string methodName)
        {
            Lifecycle.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Lifecycle.SendMessage(this, methodName, value, true, options);
        }
    }
}
