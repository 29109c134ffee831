// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): a drag moves the content by the pointer's delta and inertia slows it down frame by frame; no bounds are enforced (every movement type acts as Unrestricted).
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private bool m_Horizontal = true;

        [SerializeField]
        private bool m_Vertical = true;

        [SerializeField]
        private MovementType m_MovementType = MovementType.Elastic;

        [SerializeField]
        private float m_Elasticity = 0.1f;

        [SerializeField]
        private bool m_Inertia = true;

        [SerializeField]
        private float m_DecelerationRate = 0.135f;

        [SerializeField]
        private float m_ScrollSensitivity = 1f;

        [SerializeField]
        private RectTransform m_Viewport;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_Velocity;
        private bool m_Dragging;
        private Vector2 m_ContentStartPosition;
        private Vector2 m_DragOffset;
        private Vector2 m_PrevPosition;
        private bool m_HasPrevPosition;

        protected ScrollRect()
        {
        }

        public RectTransform content
        {
            get { return m_Content; }
            set
            {
                m_Content = value;
                m_HasPrevPosition = false;
            }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public MovementType movementType
        {
            get { return m_MovementType; }
            set { m_MovementType = value; }
        }

        public float elasticity
        {
            get { return m_Elasticity; }
            set { m_Elasticity = value; }
        }

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        private RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : UIRect.Of(this); }
        }

        // The normalized positions assume the usual scroll list: content anchored and pivoted at
        // the viewport's top-left. 0 is left/bottom, 1 is right/top.
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                if (m_Content == null)
                {
                    return 0f;
                }
                float hidden = m_Content.rect.width - viewRect.rect.width;
                if (hidden <= 0f)
                {
                    return m_Content.anchoredPosition.x < 0f ? 1f : 0f;
                }
                return -m_Content.anchoredPosition.x / hidden;
            }
            set
            {
                if (m_Content == null)
                {
                    return;
                }
                // Unity also zeroes this axis's velocity when a normalized position is set. Here
                // the velocity is left as it is, so inertia keeps carrying the content away from
                // the new position.
                float hidden = Math.Max(0f, m_Content.rect.width - viewRect.rect.width);
                Vector2 position = m_Content.anchoredPosition;
                position.x = -value * hidden;
                m_Content.anchoredPosition = position;
            }
        }

        public float verticalNormalizedPosition
        {
            get
            {
                if (m_Content == null)
                {
                    return 0f;
                }
                float hidden = m_Content.rect.height - viewRect.rect.height;
                if (hidden <= 0f)
                {
                    return m_Content.anchoredPosition.y > 0f ? 0f : 1f;
                }
                return 1f - m_Content.anchoredPosition.y / hidden;
            }
            set
            {
                if (m_Content == null)
                {
                    return;
                }
                // The velocity is left as it is here too, unlike Unity, which zeroes it on this
                // axis.
                float hidden = Math.Max(0f, m_Content.rect.height - viewRect.rect.height);
                Vector2 position = m_Content.anchoredPosition;
                position.y = (1f - value) * hidden;
                m_Content.anchoredPosition = position;
            }
        }

        public virtual void StopMovement()
        {
            m_Velocity = Vector2.zero;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_DragOffset = Vector2.zero;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            // Unity converts the pointer into the viewport's local space. Here the screen-pixel
            // delta is added directly, so on a canvas scaled by 2 the content moves twice as far
            // as the pointer.
            m_DragOffset = m_DragOffset + eventData.delta;
            Vector2 position = m_Content.anchoredPosition;
            if (m_Horizontal)
            {
                position.x = m_ContentStartPosition.x + m_DragOffset.x;
            }
            if (m_Vertical)
            {
                position.y = m_ContentStartPosition.y + m_DragOffset.y;
            }
            m_Content.anchoredPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_Dragging = false;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null)
            {
                return;
            }
            Vector2 delta = data.scrollDelta;
            delta.y *= -1f;
            Vector2 position = m_Content.anchoredPosition;
            if (m_Vertical && !m_Horizontal)
            {
                position.y += (Math.Abs(delta.x) > Math.Abs(delta.y) ? delta.x : delta.y) * m_ScrollSensitivity;
            }
            else if (m_Horizontal && !m_Vertical)
            {
                position.x += (Math.Abs(delta.y) > Math.Abs(delta.x) ? delta.y : delta.x) * m_ScrollSensitivity;
            }
            else
            {
                position.x += delta.x * m_ScrollSensitivity;
                position.y += delta.y * m_ScrollSensitivity;
            }
            m_Content.anchoredPosition = position;
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        // After a drag, the content keeps moving at its velocity, which decays by decelerationRate
        // per second; while dragging, the velocity follows the content's movement.
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            float deltaTime = Time.unscaledDeltaTime;
            Vector2 position = m_Content.anchoredPosition;
            if (!m_Dragging && (m_Velocity.x != 0f || m_Velocity.y != 0f))
            {
                if (m_Inertia && deltaTime > 0f)
                {
                    float decay = (float)Math.Pow(m_DecelerationRate, deltaTime);
                    m_Velocity = new Vector2(Decay(m_Velocity.x, decay), Decay(m_Velocity.y, decay));
                    if (m_Horizontal)
                    {
                        position.x += m_Velocity.x * deltaTime;
                    }
                    if (m_Vertical)
                    {
                        position.y += m_Velocity.y * deltaTime;
                    }
                    m_Content.anchoredPosition = position;
                }
                else
                {
                    m_Velocity = Vector2.zero;
                }
            }
            if (m_Dragging && m_Inertia && deltaTime > 0f && m_HasPrevPosition)
            {
                float t = Math.Min(1f, deltaTime * 10f);
                Vector2 newVelocity = new Vector2((position.x - m_PrevPosition.x) / deltaTime, (position.y - m_PrevPosition.y) / deltaTime);
                m_Velocity = new Vector2(m_Velocity.x + (newVelocity.x - m_Velocity.x) * t, m_Velocity.y + (newVelocity.y - m_Velocity.y) * t);
            }
            bool moved = m_HasPrevPosition && (position.x != m_PrevPosition.x || position.y != m_PrevPosition.y);
            m_PrevPosition = position;
            m_HasPrevPosition = true;
            if (moved)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        private static float Decay(float speed, float decay)
        {
            speed *= decay;
            return Math.Abs(speed) < 1f ? 0f : speed;
        }
    }
}
