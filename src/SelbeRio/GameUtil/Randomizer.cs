using System.Collections;

namespace SelbeRio.GameUtil
{
    /// <summary>
    /// Random values from min..max (both included), or indices into a collection, drawn by its
    /// randomRule: by default without repeats until the pool is empty. autoRefill (true when left out)
    /// refills an empty pool by itself; otherwise that is left to randomRule.Reset().
    /// Makes no engine calls until getRandom, so it can be built in field initializers.
    /// </summary>
    public class Randomizer
    {
        public readonly RandomizerRules randomRule;
        readonly bool autoRefill;

        public Randomizer(int min, int max, bool autoRefill = true)
            : this(new RandomizerRules.NoRepeat(), min, max, autoRefill)
        {
        }

        public Randomizer(ICollection items, bool autoRefill)
            : this(0, items.Count - 1, autoRefill)
        {
        }

        Randomizer(RandomizerRules rule, int min, int max, bool autoRefill)
        {
            randomRule = rule;
            this.autoRefill = autoRefill;
            rule.min = min;
            rule.max = max;
            rule.Reset();
        }

        public static Randomizer CreateRandomizer<T>(int min, int max, bool autoRefill = true) where T : RandomizerRules, new()
        {
            return new Randomizer(new T(), min, max, autoRefill);
        }

        public static Randomizer CreateRandomizer<T>(ICollection items, bool autoRefill) where T : RandomizerRules, new()
        {
            return CreateRandomizer<T>(0, items.Count - 1, autoRefill);
        }

        /// <summary>
        /// The next value by the rule. With repeat, or once an empty pool is not refilled, any value of
        /// the range (repeats possible) until randomRule.Reset().
        /// </summary>
        public int getRandom(bool repeat = false)
        {
            if (autoRefill && !randomRule.hasNumbersLeft())
                randomRule.Reset();
            if (repeat || !randomRule.hasNumbersLeft())
                return randomRule.any();
            return randomRule.next();
        }
    }
}
