// Stand-in for UnityEngine.Rigidbody2D (Unity engine): a body that Physics2D moves each fixed step by its velocity, forces and gravity; no solver, no collision response.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    /// <summary>
    /// Unity also names None (0) and FreezeAll (7); here only the single flags exist.
    /// </summary>
    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public sealed class Rigidbody2D : Component
    {
        // Motion is not copied by Instantiate (a readonly field): a clone starts at rest, as in Unity.
        private readonly Motion m_Motion = new Motion();
        /// <summary>
        /// Mass is fixed at 1 because, unlike Unity, this stub has no mass property. So an impulse
        /// adds the force itself to the velocity.
        /// </summary>
        private float m_Mass = 1f;

        public Rigidbody2D()
        {
            Physics2D.Register(this);
        }

        public RigidbodyType2D bodyType { get; set; }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        // A body that is not simulated takes no part in physics: it does not move and its colliders touch nothing.
        public bool simulated { get; set; } = true;

        public Vector2 velocity
        {
            get { return m_Motion.velocity; }
            set
            {
                m_Motion.velocity = value;
                m_Motion.sleeping = false;
            }
        }

        // Degrees per second.
        public float angularVelocity
        {
            get { return m_Motion.angularVelocity; }
            set { m_Motion.angularVelocity = value; }
        }

        public float gravityScale { get; set; } = 1f;

        public float drag { get; set; }

        public float angularDrag { get; set; } = 0.05f;

        public RigidbodyConstraints2D constraints { get; set; }

        public bool useFullKinematicContacts { get; set; }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        // A force acts over the next fixed step; an impulse changes the velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                m_Motion.velocity = m_Motion.velocity + force / m_Mass;
            }
            else
            {
                m_Motion.force = m_Motion.force + force;
            }
            m_Motion.sleeping = false;
        }

        private sealed class Motion
        {
            public Vector2 velocity;
            public float angularVelocity;
            public Vector2 force;
            public float torque;
            public bool hasMovePosition;
            public Vector2 movePosition;
            public bool hasMoveRotation;
            public float moveRotation;
            public bool sleeping;
        }

        // One fixed step: called by Physics2D for simulated bodies on active objects.
        internal void Step(float dt, Vector2 gravity)
        {
            if (bodyType == RigidbodyType2D.Static)
            {
                m_Motion.force = new Vector2(0f, 0f);
                m_Motion.torque = 0f;
                return;
            }

            Transform t = transform;
            Vector3 p = t.position;
            Vector2 start = new Vector2(p.x, p.y);
            Vector2 next = start;

            if (m_Motion.hasMovePosition)
            {
                next = m_Motion.movePosition;
                m_Motion.hasMovePosition = false;
                m_Motion.sleeping = false;
            }
            else if (!m_Motion.sleeping)
            {
                if (bodyType == RigidbodyType2D.Dynamic)
                {
                    m_Motion.velocity = m_Motion.velocity + (gravity * gravityScale + m_Motion.force / m_Mass) * dt;
                    if (drag > 0f)
                    {
                        m_Motion.velocity = m_Motion.velocity * (1f / (1f + drag * dt));
                    }
                    angularVelocity += m_Motion.torque / m_Mass * 57.29578f * dt;
                    if (angularDrag > 0f)
                    {
                        angularVelocity *= 1f / (1f + angularDrag * dt);
                    }
                }
                if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                {
                    m_Motion.velocity = new Vector2(0f, m_Motion.velocity.y);
                }
                if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                {
                    m_Motion.velocity = new Vector2(m_Motion.velocity.x, 0f);
                }
                next = start + m_Motion.velocity * dt;
            }
            m_Motion.force = new Vector2(0f, 0f);
            m_Motion.torque = 0f;

            if (next.x != start.x || next.y != start.y)
            {
                t.position = new Vector3(next.x, next.y, p.z);
            }

            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0)
            {
                angularVelocity = 0f;
            }
            if (m_Motion.hasMoveRotation)
            {
                m_Motion.hasMoveRotation = false;
                t.rotation = Quaternion.Euler(0f, 0f, m_Motion.moveRotation);
            }
            else if (angularVelocity != 0f && !m_Motion.sleeping)
            {
                t.rotation = Quaternion.Euler(0f, 0f, Physics2D.ZAngle(t.rotation) + angularVelocity * dt);
            }
        }
    }
}
