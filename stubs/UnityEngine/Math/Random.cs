// Stand-in for UnityEngine.Random: a seedable xorshift128 generator with Unity's Range rules.
using System;

namespace UnityEngine
{
    public static partial class Random
    {
        [Serializable]
        public struct State { public int s0, s1, s2, s3; }

        static uint x = 123456789, y = 362436069, z = 521288629, w = 88675123;
        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            unchecked
            {
                x = (uint)seed; y = x * 1812433253u + 1; z = y * 1812433253u + 1; w = z * 1812433253u + 1;
                if ((x | y | z | w) == 0) w = 1;
            }
        }
        public static State state
        {
            get => new State { s0 = (int)x, s1 = (int)y, s2 = (int)z, s3 = (int)w };
            set { x = (uint)value.s0; y = (uint)value.s1; z = (uint)value.s2; w = (uint)value.s3; }
        }
        static uint Next()
        {
            uint t = x ^ (x << 11); x = y; y = z; z = w;
            return w = w ^ (w >> 19) ^ t ^ (t >> 8);
        }
        /// <summary>Uniform in [0,1] inclusive.</summary>
        public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;
        /// <summary>Float range: min and max inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        /// <summary>Int range: min inclusive, max exclusive (returns min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return min + (int)(Next() % (uint)(max - min));
        }
        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
        public static Vector3 insideUnitSphere
        {
            get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; }
        }
        public static Vector3 onUnitSphere => insideUnitSphere.normalized;
        /// <summary>
        /// Each Euler angle is drawn separately in this stub, so the rotations it gives are not
        /// spread evenly, unlike Unity's Random.rotation, which returns a uniformly distributed
        /// rotation.
        /// </summary>
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
        public static Color ColorHSV() => Color.HSVToRGB(value, value, value);
    }
}
