// Stand-in for Unity's Random (the game's random numbers; `seed` makes runs repeatable).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = Environment.TickCount;
        private static System.Random s_Rng = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            set { s_Seed = value; s_Rng = new System.Random(value); }
        }

        // A float in [0, 1], both ends included.
        public static float value { get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); } }

        // max excluded; returns min when the range is empty.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min > max) return s_Rng.Next(max + 1, min + 1);
            return s_Rng.Next(min, max);
        }

        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
