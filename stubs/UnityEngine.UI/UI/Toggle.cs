// Stand-in for UnityEngine.UI.Toggle (Unity UI): keep isOn and send onValueChanged when it changes.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition
        {
            Fade = 1
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleTransition toggleTransition = ToggleTransition.Fade;

        public Graphic graphic;

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        protected Toggle()
        {
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            // The graphic is never shown or hidden here, unlike Unity, which fades it on each
            // change.
            m_IsOn = value;
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        // A tap flips isOn if the toggle is active and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }

        private void InternalToggle()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
