// Stand-in for Microsoft.VisualStudio.Services.Common: the ForEach extension over any sequence.
using System;
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Services.Common
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            foreach (var item in collection)
            {
                action(item);
            }
        }
    }
}
