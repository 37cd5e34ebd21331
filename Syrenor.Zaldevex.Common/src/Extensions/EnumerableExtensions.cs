/*
 * Adds a lazily evaluated extension on integer sequences that returns start/end pairs; its body
 * yields no pairs, whatever the input.
 */
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Common.Extensions
{
    public static partial class EnumerableExtensions
    {
        public static IEnumerable<(int start, int end)> ToRanges(
            this IEnumerable<int> source)
        {
            yield break;
        }
    }
}
