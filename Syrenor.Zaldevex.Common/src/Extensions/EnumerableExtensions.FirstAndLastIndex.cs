using System.Collections.Generic;

namespace Syrenor.Zaldevex.Common.Extensions
{
    /// <summary>
    /// Extensions for <see cref="IEnumerable{T}"/>.
    /// </summary>
    public static partial class EnumerableExtensions
    {
        /// <summary>
        /// Groups runs of consecutive ascending values (each one greater than the previous by one)
        /// into ranges.
        /// </summary>
        /// <param name="src">Source.</param>
        /// <returns>Sequence of first and last values of each run of consecutive values in the
        /// <paramref name="src"/>, in the order of the source.</returns>
        public static IEnumerable<(int, int)> GetFirstAndLastIndexForEachDuplicateElement(
            this IEnumerable<int> src)
        {
            using (var enumerator = src.GetEnumerator())
            {
                // An empty source yields no ranges.
                if (!enumerator.MoveNext())
                {
                    yield break;
                }

                var prevValue = enumerator.Current;
                // A lone value forms the range (x, x).
                var range = (enumerator.Current, enumerator.Current);

                while (enumerator.MoveNext())
                {
                    // Only a step of exactly +1 extends a run. Duplicates, gaps and descending
                    // values start a new range, so 1,2,3,5,5 gives (1,3),(5,5),(5,5).
                    var isConsecutive = enumerator.Current - prevValue == 1;
                    if (isConsecutive)
                    {
                        range = (range.Item1, enumerator.Current);
                    }
                    else
                    {
                        yield return range;

                        range = (enumerator.Current, enumerator.Current);
                    }

                    prevValue = enumerator.Current;
                }

                // The last open range is always emitted once the source is exhausted.
                yield return range;
            }
        }
    }
}
