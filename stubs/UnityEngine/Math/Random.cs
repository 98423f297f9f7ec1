// Stand-in for the engine's Random, written from the game's callers; backed by a System.Random the host can reseed.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        static int s_Seed = Environment.TickCount;

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
        }

        // 0..1, both ends inclusive as the engine's.
        public static float value { get { return s_Rng.Next(0, 0x1000001) / (float)0x1000000; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // max exclusive; when max < min the range is (max, min].
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return s_Rng.Next(min, max);
            return s_Rng.Next(max + 1, min + 1);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * Mathf.PI;
                float r = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r);
            }
        }

    }
}
