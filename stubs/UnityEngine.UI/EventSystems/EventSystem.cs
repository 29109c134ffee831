// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): keeps the current event system; reads no input.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        [SerializeField]
        private GameObject m_FirstSelected;

        [SerializeField]
        private bool m_sendNavigationEvents = true;

        [SerializeField]
        private int m_DragThreshold = 10;

        static EventSystem()
        {
            // Empties the list of enabled event systems when EngineLoop.ResetAll fires, so current
            // then gives null; Unity's EventSystem has no such hook.
            EngineLoop.ResetAll += () => s_EventSystems.Clear();
        }

        protected EventSystem()
        {
        }

        // The first enabled event system, as in Unity; one that was destroyed without being
        // disabled is skipped.
        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => e == null);
                return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
            }
            set
            {
                int index = s_EventSystems.IndexOf(value);
                if (index >= 0)
                {
                    s_EventSystems.RemoveAt(index);
                    s_EventSystems.Insert(0, value);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_EventSystems.Contains(this))
            {
                s_EventSystems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }
    }
}
