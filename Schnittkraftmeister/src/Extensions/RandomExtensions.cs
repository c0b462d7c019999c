using System;
using System.Linq;

using Schnittkraftmeister.Helpers;

namespace Schnittkraftmeister.Extensions
{
    /// <summary>
    /// Random extensions.
    /// </summary>
    internal static class RandomExtensions
    {
        /// <summary>
        /// Retrieves distinct random numbers in the range of &lt;paramref name="maxValue"/&gt;.
        /// </summary>
        /// <param name="random">The random generator to operate on.</param>
        /// <param name="count">The number of distinct numbers to generate in each run.</param>
        /// <param name="maxValue">All of the numbers must be in the range [0, <paramref name="maxValue"/> - 1].</param>
        /// <returns>An enumerable list (exists in <see cref="Game"/> instance).</returns>
        /// <exception cref="ArgumentOutOfRangeException">&lt;paramref name="count"/&gt; or &lt;paramref name="maxValue"/&gt; are out of allowed values.</exception>
        internal static EnumerableList<int> NextDistinct(this Random random, int count, int maxValue)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            // maxValue must be at least count, or the loop could never collect enough distinct
            // numbers.
            if (maxValue < count)
            {
                throw new ArgumentOutOfRangeException("maxValue");
            }

            var distinctNumbers = new EnumerableList<int>(count);
            // Rejection sampling: slows as count approaches maxValue but always terminates since
            // maxValue >= count.
            while (distinctNumbers.Count < count)
            {
                var newDistinctValue = random.Next(maxValue);
                if (!distinctNumbers.Contains(newDistinctValue))
                {
                    distinctNumbers.Add(newDistinctValue);
                }
            }
            return distinctNumbers;
        }
    }
}
