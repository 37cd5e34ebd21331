using System.Collections.Generic;
using Syrenor.Lib.Common.Exceptions;

namespace Syrenor.Zaldevex.Common.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<(int start, int end)> ToRanges(
            this IEnumerable<int> source)
        {
            yield break;
        }
    }
}
