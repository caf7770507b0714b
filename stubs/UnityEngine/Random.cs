// Stand-in of the Unity engine: Random, an xorshift128 generator that the host seeds (InitState) so runs repeat.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint x, y, z, w;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            x = (uint)seed;
            y = x * 1812433253u + 1u;
            z = y * 1812433253u + 1u;
            w = z * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = x ^ (x << 11);
            x = y;
            y = z;
            z = w;
            w = w ^ (w >> 19) ^ t ^ (t >> 8);
            return w;
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (Next() & 0x7FFFFFu) / 8388607f; }
        }

        // Inclusive of both bounds, in either order.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Excludes max; returns min when min == max; swaps reversed bounds.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive > maxExclusive)
            {
                int swap = minInclusive;
                minInclusive = maxExclusive;
                maxExclusive = swap;
            }
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            return (int)(minInclusive + Next() % (uint)((long)maxExclusive - minInclusive));
        }
    }
}
