// Stand-in for UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D and Collision2D (Unity engine): 2D shapes (circle, or box as an axis-aligned box) that Physics2D tests for overlap.
using System;

namespace UnityEngine
{
    // A collider's shape in world space: a circle, or an axis-aligned box.
    internal struct Shape2D
    {
        public bool isCircle;
        public Vector2 center;
        public float radius;
        public Vector2 halfSize;

        public static Shape2D Circle(Vector2 center, float radius)
        {
            Shape2D s = new Shape2D();
            s.isCircle = true;
            s.center = center;
            s.radius = radius;
            s.halfSize = new Vector2(radius, radius);
            return s;
        }

        public static Shape2D Box(Vector2 center, Vector2 halfSize)
        {
            Shape2D s = new Shape2D();
            s.isCircle = false;
            s.center = center;
            s.halfSize = new Vector2(Math.Abs(halfSize.x), Math.Abs(halfSize.y));
            return s;
        }

        public Vector2 min
        {
            get { return new Vector2(center.x - halfSize.x, center.y - halfSize.y); }
        }

        public Vector2 max
        {
            get { return new Vector2(center.x + halfSize.x, center.y + halfSize.y); }
        }
    }

    public class Collider2D : Behaviour
    {
        public Collider2D()
        {
            Physics2D.Register(this);
        }

        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }

        // The body on this object or the nearest parent, as Unity attaches colliders.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = (Rigidbody2D)t.gameObject.GetOwnComponent(typeof(Rigidbody2D));
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        // The shape's centre: the transform's position plus the offset, scaled and rotated with the transform.
        internal Vector2 WorldCenter()
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector2 o = offset;
            Vector3 rotated = Physics2D.Rotate(t.rotation, new Vector3(o.x * scale.x, o.y * scale.y, 0f));
            Vector3 p = t.position;
            return new Vector2(p.x + rotated.x, p.y + rotated.y);
        }

        internal virtual Shape2D WorldShape()
        {
            return Shape2D.Box(WorldCenter(), new Vector2(0f, 0f));
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        public float edgeRadius { get; set; }

        // A rotated box is tested as the axis-aligned box around it.
        internal override Shape2D WorldShape()
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            float hx = size.x * 0.5f * Math.Abs(scale.x) + edgeRadius;
            float hy = size.y * 0.5f * Math.Abs(scale.y) + edgeRadius;
            Quaternion rotation = t.rotation;
            Vector3 ax = Physics2D.Rotate(rotation, new Vector3(hx, 0f, 0f));
            Vector3 ay = Physics2D.Rotate(rotation, new Vector3(0f, hy, 0f));
            return Shape2D.Box(WorldCenter(), new Vector2(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y)));
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape2D WorldShape()
        {
            Vector3 scale = transform.lossyScale;
            float s = Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            return Shape2D.Circle(WorldCenter(), radius * s);
        }
    }

    // What OnCollision*2D receives: seen from the receiver, collider is the other one.
    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal Rigidbody2D m_Rigidbody;

        // The other body's object if it has a body, else the other collider's object.
        public GameObject gameObject
        {
            get
            {
                if (m_Rigidbody != null)
                {
                    return m_Rigidbody.gameObject;
                }
                return m_Collider != null ? m_Collider.gameObject : null;
            }
        }

        public Transform transform
        {
            get
            {
                if (m_Rigidbody != null)
                {
                    return m_Rigidbody.transform;
                }
                return m_Collider != null ? m_Collider.transform : null;
            }
        }
    }
}
