// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEventBase, UnityEventCallState): runtime listeners kept in order and called on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public enum UnityEventCallState
    {
        Off = 0,
        RuntimeOnly = 2
    }

    // Listeners added from code live here. There is no Inspector data in the stand-in, so an
    // event has no persistent listeners; the Player's `send` command plays their part.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> m_Calls;

        private List<Delegate> calls
        {
            get
            {
                if (m_Calls == null)
                {
                    m_Calls = new List<Delegate>();
                }
                return m_Calls;
            }
        }

        internal void AddCall(Delegate call)
        {
            if (call != null)
            {
                calls.Add(call);
            }
        }

        internal void RemoveCall(Delegate call)
        {
            calls.RemoveAll(c => c.Equals(call));
        }

        // A copy, so listeners added or removed while the event runs take effect on the next Invoke.
        internal Delegate[] GetCalls()
        {
            return calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public int GetPersistentEventCount()
        {
            return 0;
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state)
        {
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
