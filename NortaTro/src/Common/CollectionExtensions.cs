using System;
using System.Collections.Generic;

namespace NortaTro.Common
{
    // For Older .net framework versions

    public static class CollectionExtensions
    {
#if !NET6_0_OR_GREATER
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var uniqueKeys = new HashSet<TKey>();
            foreach (var item in source)
            {
                if (uniqueKeys.Add(keySelector(item)))
                    yield return item;
            }
        }
#endif
    }
}
