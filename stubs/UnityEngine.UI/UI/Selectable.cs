// Stand-in for UnityEngine.UI.Selectable, Button, ColorBlock and Navigation (Unity UI): interactable state and the click event; no colour transitions are drawn.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color selectedColor;
        public Color disabledColor;
        public float colorMultiplier;
        public float fadeDuration;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.normalColor = new Color(1f, 1f, 1f, 1f);
                block.highlightedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f);
                block.pressedColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f);
                block.selectedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f, 1f);
                block.disabledColor = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f);
                block.colorMultiplier = 1f;
                block.fadeDuration = 0.1f;
                return block;
            }
        }
    }

    [Serializable]
    public struct Navigation
    {
        public static Navigation defaultNavigation
        {
            get
            {
                Navigation navigation = new Navigation();
                return navigation;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            ColorTint = 1
        }

        [SerializeField]
        private Navigation m_Navigation = Navigation.defaultNavigation;

        [SerializeField]
        private Transition m_Transition = Transition.ColorTint;

        [SerializeField]
        private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private Graphic m_TargetGraphic;

        protected Selectable()
        {
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// Unity also returns false when a parent CanvasGroup has interactable turned off. Here
        /// only this component's own flag counts.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected Button()
        {
        }

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // A tap: runs onClick if the button is active and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_OnClick.Invoke();
        }
    }
}
