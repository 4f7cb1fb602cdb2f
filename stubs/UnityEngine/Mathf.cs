// Stand-in for the Unity engine's Mathf (real maths on floats, Unity semantics).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Min(int a, int b) { return a < b ? a : b; }

        public static float Clamp01(float value)
        {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }

        /// <summary>a + (b - a) * t with t clamped to [0, 1].</summary>
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        /// <summary>Rounds to the nearest integer; halves go to the even integer (Math.Round, as Unity).</summary>
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }
}
