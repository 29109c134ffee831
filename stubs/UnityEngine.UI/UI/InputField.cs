// Stand-in for UnityEngine.UI.InputField and Dropdown (Unity UI): keep the text / the options and chosen index, send their events; no keyboard, no popup list.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard = 0,
            Password = 7,
            Pin = 8
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        protected Text m_TextComponent;

        [SerializeField]
        protected Graphic m_Placeholder;

        [SerializeField]
        private ContentType m_ContentType = ContentType.Standard;

        [SerializeField]
        private int m_CharacterLimit;

        [SerializeField]
        private bool m_ReadOnly;

        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        [SerializeField]
        protected string m_Text = String.Empty;

        protected InputField()
        {
        }

        // Cut to characterLimit; the shown Text gets the same string (stars for a password).
        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? String.Empty;
                if (m_CharacterLimit > 0 && newText.Length > m_CharacterLimit)
                {
                    newText = newText.Substring(0, m_CharacterLimit);
                }
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                // m_Placeholder is never shown or hidden here. Unity's label update enables it
                // only while the text is empty.
                if (m_TextComponent != null)
                {
                    bool hidden = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin;
                    m_TextComponent.text = hidden ? new string('*', newText.Length) : newText;
                }
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField]
            private string m_Text;

            [SerializeField]
            private Sprite m_Image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        private Text m_CaptionText;

        [SerializeField]
        private Image m_CaptionImage;

        [SerializeField]
        private int m_Value;

        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();

        [SerializeField]
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        protected Dropdown()
        {
        }

        public List<OptionData> options
        {
            get { return m_Options; }
            set
            {
                m_Options = value;
                RefreshShownValue();
            }
        }

        // Clamped to the options; ignored while there are none. The event runs only on a change.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0)
                {
                    return;
                }
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        // The caption shows the chosen option.
        public void RefreshShownValue()
        {
            // A null entry in options throws here. Unity checks for null and shows an empty
            // caption instead.
            OptionData data = (m_Options.Count > 0) ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)] : new OptionData();
            if (m_CaptionText != null)
            {
                m_CaptionText.text = data.text ?? String.Empty;
            }
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data.image;
                m_CaptionImage.enabled = data.image != null;
            }
        }
    }
}
