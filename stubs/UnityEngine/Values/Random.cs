// Stand-in for UnityEngine.Random (Unity engine): real random numbers from a seedable System.Random, with Unity's ranges.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Generator = new System.Random();
        private static readonly object s_Lock = new object();

        /// <summary>A float in [minInclusive, maxInclusive]; both ends can be returned.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        /// <summary>
        /// An int in [minInclusive, maxExclusive). When both are equal, minInclusive; when min is
        /// above max, a value in (maxExclusive, minInclusive].
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            lock (s_Lock)
            {
                if (minInclusive < maxExclusive)
                {
                    return (int)s_Generator.NextInt64(minInclusive, maxExclusive);
                }
                return (int)(minInclusive - s_Generator.NextInt64(0, (long)minInclusive - maxExclusive));
            }
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value
        {
            get
            {
                lock (s_Lock)
                {
                    return s_Generator.Next(0, 16777217) / 16777216f;
                }
            }
        }

        /// <summary>A point inside the circle of radius 1, spread evenly over its area.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * Mathf.PI;
                float radius = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }
        }

        /// <summary>A point on the sphere of radius 1, spread evenly over its surface.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = value * 2f * Mathf.PI;
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }

        /// <summary>A point inside the sphere of radius 1, spread evenly over its volume.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0);
            }
        }
    }
}
