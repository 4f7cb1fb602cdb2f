// Stand-in for the Unity engine's Random (backed by System.Random; InitState reseeds it for repeatable tests).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_rng = new System.Random();

        /// <summary>Reseeds the generator so the following values repeat.</summary>
        public static void InitState(int seed) { s_rng = new System.Random(seed); }

        /// <summary>Random float in [0, 1], both ends inclusive.</summary>
        public static float value { get { return (float)(s_rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); } }

        /// <summary>Random int in [minInclusive, maxExclusive); min if they are equal; in (max, min] if min is larger.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return minInclusive + s_rng.Next(maxExclusive - minInclusive);
            if (minInclusive > maxExclusive) return minInclusive - s_rng.Next(minInclusive - maxExclusive);
            return minInclusive;
        }

        /// <summary>Random float in [minInclusive, maxInclusive], both ends inclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }
    }
}
