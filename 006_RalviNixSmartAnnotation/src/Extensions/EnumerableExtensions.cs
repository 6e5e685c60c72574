/*
 * Lazily filters a sequence so that only the first element for each selected key is yielded, in
 * source order.
 */
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Extensions
{
    internal static class EnumerableExtensions
    {
        public static IEnumerable<T> DistinctCollectionBy<T, TKey>(this IEnumerable<T> source,
            Func<T, TKey> keySelector)
        {
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (T element in source)
            {
                // Add returns false for a key already seen, so later duplicates are skipped; keys
                // compare by their default equality.
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }
    }
}
