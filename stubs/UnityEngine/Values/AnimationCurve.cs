// Stand-in for UnityEngine.AnimationCurve (Unity engine): keys sorted by time, evaluated by Hermite interpolation with their tangents; clamped outside the keys; serialized (copied by Instantiate) with its keys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        [SerializeField]
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        /// <summary>A copy of the keys; setting it replaces them all (sorted by time).</summary>
        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys.Clear();
                if (value != null)
                {
                    m_Keys.AddRange(value);
                    SortKeys();
                }
            }
        }

        public int length { get { return m_Keys.Count; } }

        public Keyframe this[int index]
        {
            get { return m_Keys[index]; }
        }

        private void SortKeys()
        {
            // OrderBy is stable: keys at the same time keep their order.
            List<Keyframe> sorted = m_Keys.OrderBy(k => k.time).ToList();
            m_Keys.Clear();
            m_Keys.AddRange(sorted);
        }

        /// <summary>The curve's value at time; before the first key the first value, after the last key the last value.</summary>
        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0)
            {
                return 0f;
            }
            Keyframe first = m_Keys[0];
            Keyframe last = m_Keys[count - 1];
            if (count == 1 || time <= first.time)
            {
                return first.value;
            }
            if (time >= last.time)
            {
                return last.value;
            }

            // Binary search for the segment [lo, lo + 1] holding time.
            int lo = 0;
            int hi = count - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (m_Keys[mid].time <= time)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            return EvaluateSegment(m_Keys[lo], m_Keys[hi], time);
        }

        private static float EvaluateSegment(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            float m0 = k0.outTangent;
            float m1 = k1.inTangent;
            // An infinite tangent makes a step: hold the left value until the next key.
            if (float.IsInfinity(m0) || float.IsInfinity(m1))
            {
                return k0.value;
            }
            float s = (time - k0.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
        }

        public bool Equals(AnimationCurve other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (other.m_Keys.Count != m_Keys.Count)
            {
                return false;
            }
            for (int i = 0; i < m_Keys.Count; i++)
            {
                if (!m_Keys[i].Equals(other.m_Keys[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object o)
        {
            return Equals(o as AnimationCurve);
        }

        public override int GetHashCode()
        {
            return m_Keys.Count;
        }
    }
}
