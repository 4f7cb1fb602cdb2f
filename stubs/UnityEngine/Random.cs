// Stand-in for the Unity engine's Random (backed by System.Random).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_rng = new System.Random();

        /// <summary>Random int in [minInclusive, maxExclusive); min if they are equal; in (max, min] if min is larger.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return minInclusive + s_rng.Next(maxExclusive - minInclusive);
            if (minInclusive > maxExclusive) return minInclusive - s_rng.Next(minInclusive - maxExclusive);
            return minInclusive;
        }
    }
}
