// Stand-in for UnityEngine.Physics2D (Unity engine): each fixed step moves the bodies, tests the colliders for overlap and sends OnTrigger*2D / OnCollision*2D;
// the placeholder rule asks it for the colliders and bodies that blank game components touch with.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Physics2D
    {
        private static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        private static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        // Pairs touching after the last step, by the two colliders' instance ids.
        private static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
        private static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();
        private static readonly int[] s_LayerCollisionMasks = new int[32];

        private sealed class Contact
        {
            public Collider2D a;
            public Collider2D b;
            public bool trigger;
        }

        static Physics2D()
        {
            EngineLoop.FixedStep += Simulate;
            EngineLoop.ResetAll += ResetWorld;
            ResetSettings();
        }

        protected Physics2D()
        {
        }

        public static Vector2 gravity { get; set; }

        public static bool callbacksOnDisable { get; set; }

        public static bool autoSimulation { get; set; }

        // ---- the world ----

        internal static void Register(Rigidbody2D body)
        {
            s_Bodies.Add(body);
        }

        internal static void Register(Collider2D collider)
        {
            s_Colliders.Add(collider);
        }

        private static void ResetSettings()
        {
            gravity = new Vector2(0f, -9.81f);
            callbacksOnDisable = true;
            autoSimulation = true;
            for (int i = 0; i < 32; i++)
            {
                s_LayerCollisionMasks[i] = -1;
            }
        }

        private static void ResetWorld()
        {
            s_Bodies.Clear();
            s_Colliders.Clear();
            s_Contacts.Clear();
            s_IgnoredPairs.Clear();
            ResetSettings();
        }

        // One physics step, run by the engine loop after the FixedUpdates.
        private static void Simulate()
        {
            if (autoSimulation)
            {
                Simulate(Time.fixedDeltaTime);
            }
        }

        public static bool Simulate(float step)
        {
            MoveBodies(step);
            // Overlaps only send messages and nothing is pushed apart, unlike Unity, whose solver
            // keeps colliding bodies from passing through each other.
            FindContacts();
            return true;
        }

        private static void MoveBodies(float dt)
        {
            s_Bodies.RemoveAll(b => b == null);
            Rigidbody2D[] bodies = s_Bodies.ToArray();
            Vector2 g = gravity;
            for (int i = 0; i < bodies.Length; i++)
            {
                Rigidbody2D body = bodies[i];
                if (body == null || !body.simulated || !body.gameObject.activeInHierarchy)
                {
                    continue;
                }
                body.Step(dt, g);
            }
        }

        // Collider on an active object, enabled, and not on a body switched out of the simulation.
        private static bool IsLive(Collider2D collider)
        {
            if (collider == null || !collider.enabled || !collider.gameObject.activeInHierarchy)
            {
                return false;
            }
            Rigidbody2D body = collider.attachedRigidbody;
            return body == null || body.simulated;
        }

        private static void FindContacts()
        {
            s_Colliders.RemoveAll(c => c == null);
            List<Collider2D> live = new List<Collider2D>();
            List<Shape2D> shapes = new List<Shape2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (Collider2D collider in s_Colliders)
            {
                if (IsLive(collider))
                {
                    live.Add(collider);
                    shapes.Add(collider.WorldShape());
                    bodies.Add(collider.attachedRigidbody);
                }
            }

            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i];
                    Collider2D b = live[j];
                    Rigidbody2D ba = bodies[i];
                    Rigidbody2D bb = bodies[j];
                    if (!IsMoving(ba) && !IsMoving(bb))
                    {
                        continue;
                    }
                    if (ba != null && ReferenceEquals(ba, bb))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !MakesContact(ba, bb))
                    {
                        continue;
                    }
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || s_IgnoredPairs.Contains(PairKey(a, b)))
                    {
                        continue;
                    }
                    if (!Overlaps(shapes[i], shapes[j]))
                    {
                        continue;
                    }
                    Contact contact = new Contact();
                    contact.a = a;
                    contact.b = b;
                    contact.trigger = trigger;
                    now[PairKey(a, b)] = contact;
                }
            }

            List<Action> messages = new List<Action>();
            foreach (KeyValuePair<long, Contact> pair in s_Contacts)
            {
                Contact previous = pair.Value;
                Contact current;
                if (!now.TryGetValue(pair.Key, out current) || current.trigger != previous.trigger)
                {
                    if (current == null && !callbacksOnDisable && (!IsLive(previous.a) || !IsLive(previous.b)))
                    {
                        continue;
                    }
                    Contact gone = previous;
                    messages.Add(() => Send(gone, previous.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D"));
                }
            }
            foreach (KeyValuePair<long, Contact> pair in now)
            {
                Contact current = pair.Value;
                Contact previous;
                bool stays = s_Contacts.TryGetValue(pair.Key, out previous) && previous.trigger == current.trigger;
                string message = current.trigger
                    ? (stays ? "OnTriggerStay2D" : "OnTriggerEnter2D")
                    : (stays ? "OnCollisionStay2D" : "OnCollisionEnter2D");
                messages.Add(() => Send(current, message));
            }
            s_Contacts = now;

            foreach (Action message in messages)
            {
                try
                {
                    message();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Without a trigger, two bodies touch only if one of them is dynamic (or a kinematic body asks for full contacts).
        private static bool MakesContact(Rigidbody2D a, Rigidbody2D b)
        {
            if (IsDynamic(a) || IsDynamic(b))
            {
                return true;
            }
            return (a != null && a.bodyType == RigidbodyType2D.Kinematic && a.useFullKinematicContacts)
                || (b != null && b.bodyType == RigidbodyType2D.Kinematic && b.useFullKinematicContacts);
        }

        // Static colliders (no body, or a static body) never touch each other.
        private static bool IsMoving(Rigidbody2D body)
        {
            return body != null && body.bodyType != RigidbodyType2D.Static;
        }

        private static bool IsDynamic(Rigidbody2D body)
        {
            return body != null && body.bodyType == RigidbodyType2D.Dynamic;
        }

        private static void Send(Contact contact, string message)
        {
            bool trigger = message.StartsWith("OnTrigger", StringComparison.Ordinal);
            Deliver(contact.a, contact.b, message, trigger);
            Deliver(contact.b, contact.a, message, trigger);
        }

        // A contact handler asked the other object for a game component it lacks: with the scene's layers, which
        // placeholders don't have, the two would not have met, so the handler ends there, silently.
        internal sealed class ContactNotMeant : Exception
        {
        }

        // The object of the other collider while a contact message is delivered (with the objects above it).
        private static GameObject s_ContactOther;

        internal static bool IsContactOther(GameObject go)
        {
            return s_ContactOther != null && go != null && (go == s_ContactOther || s_ContactOther.transform.IsChildOf(go.transform));
        }

        // To the receiver's object, and to its body's object when the body sits on a parent.
        private static void Deliver(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (self == null || other == null)
            {
                return;
            }
            s_ContactOther = other.gameObject;
            try
            {
                DeliverTo(self, other, message, trigger);
            }
            finally
            {
                s_ContactOther = null;
            }
        }

        private static void DeliverTo(Collider2D self, Collider2D other, string message, bool trigger)
        {
            object argument = trigger ? (object)other : MakeCollision(self, other);
            GameObject target = self.gameObject;
            if (target != null)
            {
                target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
            if (self == null)
            {
                return;
            }
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != null && !ReferenceEquals(body.gameObject, target))
            {
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        private static Collision2D MakeCollision(Collider2D self, Collider2D other)
        {
            // Only the other collider and its body are set here; Unity's Collision2D also carries
            // contact points and relative velocity.
            Collision2D collision = new Collision2D();
            collision.m_Collider = other;
            collision.m_Rigidbody = other.attachedRigidbody;
            return collision;
        }

        // ---- what placeholders touch with ----

        static readonly string[] s_TriggerMessages = { "OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D" };
        static readonly string[] s_CollisionMessages = { "OnCollisionEnter2D", "OnCollisionStay2D", "OnCollisionExit2D" };

        // A blank game component (Placeholder) that receives trigger or collision messages, or that the others' contacts look for (the
        // game's things that take hits, BaseObject; its player, tagged Player, Unity's tag for it; its pickups, Item),
        // touches through a collider of Unity's default size (a circle; a trigger for trigger messages and pickups) and,
        // with no body on its object or above, a kinematic body, as its prefab would have given it.
        internal static void GiveContact(Component component)
        {
            bool player = FieldRules.IsGameClass(component.GetType(), "Player");
            bool trigger = !player && (Receives(component.GetType(), s_TriggerMessages) || FieldRules.IsGameClass(component.GetType(), "Item"));
            if (!player && !trigger && !Receives(component.GetType(), s_CollisionMessages) && !FieldRules.IsGameClass(component.GetType(), "BaseObject"))
            {
                return;
            }
            GameObject go = component.gameObject;
            if (player)
            {
                go.tag = "Player";
            }
            if (go.GetOwnComponent(typeof(Collider2D)) == null)
            {
                CircleCollider2D collider = (CircleCollider2D)go.AddComponent(typeof(CircleCollider2D));
                collider.isTrigger = trigger;
            }
            if (((Collider2D)go.GetOwnComponent(typeof(Collider2D))).attachedRigidbody == null)
            {
                ((Rigidbody2D)go.AddComponent(typeof(Rigidbody2D))).bodyType = RigidbodyType2D.Kinematic;
            }
        }

        static bool Receives(Type type, string[] messages)
        {
            for (Type t = type; t != null && !FieldRules.IsEngineType(t); t = t.BaseType)
            {
                foreach (string message in messages)
                {
                    if (t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // ---- ignore rules ----

        private static long PairKey(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            if (x > y)
            {
                int t = x;
                x = y;
                y = t;
            }
            return ((long)x << 32) | (uint)y;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null)
            {
                throw new ArgumentNullException(collider1 == null ? "collider1" : "collider2");
            }
            long key = PairKey(collider1, collider2);
            if (ignore)
            {
                s_IgnoredPairs.Add(key);
            }
            else
            {
                s_IgnoredPairs.Remove(key);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            // Layers outside 0 to 31 give false here, whereas Unity throws an
            // ArgumentOutOfRangeException for them.
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
            {
                return false;
            }
            return (s_LayerCollisionMasks[layer1] & (1 << layer2)) == 0;
        }

        // ---- geometry ----

        internal static bool Overlaps(Shape2D a, Shape2D b)
        {
            if (a.isCircle && b.isCircle)
            {
                float dx = a.center.x - b.center.x;
                float dy = a.center.y - b.center.y;
                float r = a.radius + b.radius;
                return dx * dx + dy * dy <= r * r;
            }
            if (a.isCircle)
            {
                return CircleBox(a, b);
            }
            if (b.isCircle)
            {
                return CircleBox(b, a);
            }
            return Math.Abs(a.center.x - b.center.x) <= a.halfSize.x + b.halfSize.x
                && Math.Abs(a.center.y - b.center.y) <= a.halfSize.y + b.halfSize.y;
        }

        private static bool CircleBox(Shape2D circle, Shape2D box)
        {
            Vector2 closest = ClosestPoint(box, circle.center);
            float dx = closest.x - circle.center.x;
            float dy = closest.y - circle.center.y;
            return dx * dx + dy * dy <= circle.radius * circle.radius;
        }

        private static Vector2 ClosestPoint(Shape2D shape, Vector2 point)
        {
            if (shape.isCircle)
            {
                Vector2 d = point - shape.center;
                float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y);
                if (length <= shape.radius || length < 1e-9f)
                {
                    return point;
                }
                return shape.center + d * (shape.radius / length);
            }
            Vector2 min = shape.min;
            Vector2 max = shape.max;
            return new Vector2(Math.Min(Math.Max(point.x, min.x), max.x), Math.Min(Math.Max(point.y, min.y), max.y));
        }

        // ---- rotation helpers shared by the components ----

        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            float x2 = q.x * 2f;
            float y2 = q.y * 2f;
            float z2 = q.z * 2f;
            float xx = q.x * x2;
            float yy = q.y * y2;
            float zz = q.z * z2;
            float xy = q.x * y2;
            float xz = q.x * z2;
            float yz = q.y * z2;
            float wx = q.w * x2;
            float wy = q.w * y2;
            float wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
        }

        internal static Vector3 InverseRotate(Quaternion q, Vector3 v)
        {
            Quaternion inverse = new Quaternion(-q.x, -q.y, -q.z, q.w);
            return Rotate(inverse, v);
        }

        // The rotation about z in degrees (for 2D rotations).
        internal static float ZAngle(Quaternion q)
        {
            double angle = 2.0 * Math.Atan2(q.z, q.w) * 180.0 / Math.PI;
            angle %= 360.0;
            if (angle < 0.0)
            {
                angle += 360.0;
            }
            return (float)angle;
        }
    }
}
