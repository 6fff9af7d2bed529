/*
 * Checks that two lists hold the same items by count and by membership under a comparer, ignoring
 * order. For example, [a,a,b] and [a,b,b] count as unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    public static class DetailsComparer
    {
        public static bool DetailsUnchanged<T>(IList<T> origList, IList<T> newList, IEqualityComparer<T> comparer)
        {
            if (origList.Count != newList.Count) return false;
            return origList.All(l11 => newList.Contains(l11, comparer));
        }
    }
}
