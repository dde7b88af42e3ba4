// Stand-in for UnityEngine.Random (no engine here): Range with Unity's bounds (int max exclusive, float max inclusive).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                // Unity returns min when the range is empty (and swaps a reversed range).
                if (maxExclusive == minInclusive)
                {
                    return minInclusive;
                }
                return maxExclusive + 1 + rng.Next(minInclusive - maxExclusive);
            }
            return rng.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            double t = rng.Next(0, (1 << 24) + 1) / (double)(1 << 24);
            return (float)(minInclusive + (maxInclusive - minInclusive) * t);
        }
    }
}
