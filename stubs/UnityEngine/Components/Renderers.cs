// Stand-in for UnityEngine.Renderer and UnityEngine.SpriteRenderer (Unity engine): keeps sprite, colour, sorting and materials; draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private static Material s_DefaultMaterial;
        private static bool s_Hooked;

        private bool m_Enabled = true;
        private Material[] m_Materials;
        private string m_SortingLayerName = "Default";

        public Renderer()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                EngineLoop.ResetAll += () => s_DefaultMaterial = null;
            }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder { get; set; }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = string.IsNullOrEmpty(value) ? "Default" : value; }
        }

        // Until one is set, every renderer shares the engine's default sprite material, as in Unity.
        public Material sharedMaterial
        {
            get
            {
                Material[] materials = SharedArray();
                return materials.Length > 0 ? materials[0] : null;
            }
            set
            {
                m_Materials = new Material[] { value };
            }
        }

        // World-space box; a plain renderer has no size.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(0f, 0f, 0f)); }
        }

        private Material[] SharedArray()
        {
            if (m_Materials == null)
            {
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material(Shader.Find("Sprites/Default"));
                    s_DefaultMaterial.name = "Sprites-Default";
                }
                m_Materials = new Material[] { s_DefaultMaterial };
            }
            return m_Materials;
        }
    }

    /// <summary>
    /// Only Simple is defined here; Unity also has Sliced and Tiled modes and a size property. This
    /// stub has neither, so m_Size only follows the sprite's box.
    /// </summary>
    public enum SpriteDrawMode
    {
        Simple = 0
    }

    public class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;
        private Vector2 m_Size = new Vector2(1f, 1f);

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                if (value != null && drawMode == SpriteDrawMode.Simple)
                {
                    Bounds b = value.bounds;
                    m_Size = new Vector2(b.size.x, b.size.y);
                }
            }
        }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public bool flipX { get; set; }

        public bool flipY { get; set; }

        public SpriteDrawMode drawMode { get; set; }

        // The sprite's local box, flipped, scaled by the transform and moved to its position;
        // a rotated box gives the axis-aligned box around it.
        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                if (m_Sprite == null)
                {
                    return new Bounds(t.position, new Vector3(0f, 0f, 0f));
                }
                Bounds local = m_Sprite.bounds;
                Vector3 center = local.center;
                Vector3 extents = local.extents;
                if (drawMode != SpriteDrawMode.Simple)
                {
                    extents = new Vector3(m_Size.x * 0.5f, m_Size.y * 0.5f, extents.z);
                }
                if (flipX)
                {
                    center.x = -center.x;
                }
                if (flipY)
                {
                    center.y = -center.y;
                }
                Vector3 scale = t.lossyScale;
                Vector3 scaledCenter = new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
                Vector3 scaledExtents = new Vector3(Math.Abs(extents.x * scale.x), Math.Abs(extents.y * scale.y), Math.Abs(extents.z * scale.z));
                Quaternion rotation = t.rotation;
                Vector3 worldCenter = t.position + Physics2D.Rotate(rotation, scaledCenter);
                Vector3 ax = Physics2D.Rotate(rotation, new Vector3(scaledExtents.x, 0f, 0f));
                Vector3 ay = Physics2D.Rotate(rotation, new Vector3(0f, scaledExtents.y, 0f));
                Vector3 az = Physics2D.Rotate(rotation, new Vector3(0f, 0f, scaledExtents.z));
                Vector3 worldExtents = new Vector3(
                    Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(worldCenter, worldExtents * 2f);
            }
        }
    }
}
