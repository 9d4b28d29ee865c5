// Stand-in for Unity's Random: one shared generator; seed it with InitState for repeatable runs.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        // Whole numbers from min up to but not including max; min when they are equal.
        // If max < min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return (int)(minInclusive + (long)(rng.NextDouble() * ((long)maxExclusive - minInclusive)));
            return (int)(minInclusive - (long)(rng.NextDouble() * ((long)minInclusive - maxExclusive)));
        }

        // Both ends can be returned.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float u = rng.Next(16777217) / 16777216f;
            return minInclusive + (maxInclusive - minInclusive) * u;
        }
    }
}
