using System.Collections.Generic;

namespace SelbeRio.GameUtil
{
    /// <summary>
    /// How a Randomizer draws from min..max (both included).
    /// </summary>
    public abstract class RandomizerRules
    {
        internal int min;
        internal int max;

        /// <summary>
        /// Starts over, as if nothing had been drawn.
        /// </summary>
        public abstract void Reset();

        public abstract bool hasNumbersLeft();

        internal abstract int next();

        internal int any()
        {
            return UnityEngine.Random.Range(min, max + 1);
        }

        /// <summary>
        /// Each value once, until the pool is empty.
        /// </summary>
        public class NoRepeat : RandomizerRules
        {
            readonly List<int> pool = new List<int>();

            public override void Reset()
            {
                pool.Clear();
                for (int i = min; i <= max; i++)
                    pool.Add(i);
            }

            public override bool hasNumbersLeft()
            {
                return pool.Count > 0;
            }

            internal override int next()
            {
                int index = UnityEngine.Random.Range(0, pool.Count);
                int value = pool[index];
                pool.RemoveAt(index);
                return value;
            }
        }

        /// <summary>
        /// Values may repeat, but never the same one twice in a row.
        /// </summary>
        public class SemiRandom : RandomizerRules
        {
            int last;
            bool hasLast;

            public override void Reset()
            {
                hasLast = false;
            }

            public override bool hasNumbersLeft()
            {
                return true;
            }

            internal override int next()
            {
                int value = any();
                while (hasLast && value == last && min < max)
                    value = any();
                last = value;
                hasLast = true;
                return value;
            }
        }
    }
}
