// Stand-in for UnityEngine.Camera (Unity engine): keeps its settings and converts points between world, viewport and screen (1920 x 1080 by Screen); renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float m_Aspect = -1f;
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        // A 2D game: cameras are orthographic unless told otherwise.
        public bool orthographic { get; set; } = true;

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        public RenderTexture targetTexture { get; set; }

        public Rect pixelRect
        {
            get
            {
                float w = TargetWidth();
                float h = TargetHeight();
                return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
            }
            set
            {
                float w = TargetWidth();
                float h = TargetHeight();
                m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        // Width over height of the pixel rectangle, unless set.
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f)
                {
                    return m_Aspect;
                }
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_Aspect = value; }
        }

        // Nothing is drawn: the target is just cleared to the background colour.
        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.clearColor = backgroundColor;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Physics2D.InverseRotate(transform.rotation, position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * aspect;
            return new Vector3(local.x / (2f * halfWidth) + 0.5f, local.y / (2f * halfHeight) + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + Physics2D.Rotate(transform.rotation, local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        // Half the view's height at a distance in front of the camera.
        private float HalfHeightAt(float distance)
        {
            if (orthographic)
            {
                return orthographicSize;
            }
            float d = Math.Abs(distance) > 1e-6f ? distance : nearClipPlane;
            return d * (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0);
        }

        private float TargetWidth()
        {
            return targetTexture != null ? targetTexture.width : Screen.width;
        }

        private float TargetHeight()
        {
            return targetTexture != null ? targetTexture.height : Screen.height;
        }
    }
}
