/*
 * Shuffles arrays and lists in place through one shared swap loop that draws from Unity's random
 * generator, and formats int arrays as bracketed lists.
 */
using System.Collections.Generic;

namespace SelbeRio.Common
{
    public static class ArrayUtils
    {
        /// <summary>
        /// Shuffles the array in place.
        /// </summary>
        public static void randomize<T>(ref T[] array)
        {
            shuffle(array);
        }

        /// <summary>
        /// Shuffles the list in place.
        /// </summary>
        public static void randomizeList<T>(ref List<T> list)
        {
            shuffle(list);
        }

        static void shuffle<T>(IList<T> items)
        {
            // Walks from the end, swapping each slot with a random slot at or before it; lists of
            // zero or one item stay unchanged.
            for (int i = items.Count - 1; i > 0; i--)
            {
                // The int upper bound of Range is exclusive, so i + 1 lets an item keep its place.
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = items[i];
                items[i] = items[j];
                items[j] = swap;
            }
        }

        public static string ArrayToString(int[] array)
        {
            return "[" + string.Join(", ", array) + "]";
        }
    }
}
