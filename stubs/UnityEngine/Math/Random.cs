// Stand-in for UnityEngine's Random: one shared generator (System.Random) that InitState(seed) re-seeds for
// repeatable runs. Range(int, int) excludes max; Range(float, float) and value include both ends.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_rng = new System.Random();

        public static void InitState(int seed) { s_rng = new System.Random(seed); }

        // [0, 1] inclusive, in 2^24 even steps.
        public static float value => s_rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        public static int Range(int min, int max)
        {
            if (max > min) return min + s_rng.Next(max - min);
            if (max < min) return min - s_rng.Next(min - max);
            return min;
        }
        public static float Range(float min, float max) => min + (max - min) * value;

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = (float)(s_rng.NextDouble() * 2.0 * Math.PI), r = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(a) * r, (float)Math.Sin(a) * r);
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = (float)(s_rng.NextDouble() * 2.0 * Math.PI), r = (float)Math.Sqrt(1f - z * z);
                return new Vector3((float)Math.Cos(a) * r, (float)Math.Sin(a) * r, z);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0);
    }
}
