// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): a component on a GameObject, its queries
// and messages; Behaviour.enabled sends OnEnable/OnDisable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal MessageTable m_Messages;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject != null ? m_GameObject.transform : null; }
        }

        internal MessageTable Messages
        {
            get
            {
                if (m_Messages == null)
                {
                    m_Messages = MessageTable.For(GetType());
                }
                return m_Messages;
            }
        }

        internal override string GetNameInternal()
        {
            return m_GameObject != null ? m_GameObject.name : base.GetNameInternal();
        }

        internal override void SetNameInternal(string value)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = value;
            }
            else
            {
                base.SetNameInternal(value);
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_EnableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set { Lifecycle.SetEnabled(this, value); }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.IsLive && m_GameObject.activeInHierarchy; }
        }
    }
}
