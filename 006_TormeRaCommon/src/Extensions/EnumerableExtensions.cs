/*
 * The selector overloads project each element and pass the projected sequence to the plain
 * overloads, so null and empty handling lives in one place.
 */
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Common.Extensions
{
    /// <summary>
    /// Max and Min that give a default value for an empty (or null) sequence instead of throwing.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static T MaxOrDefault<T>(this IEnumerable<T> source, T defaultValue = default(T))
        {
            // ToList enumerates the source once, so the count check and Max read the same items;
            // for example, an empty int array with defaultValue -1 gives -1, and {3, 7} gives 7.
            var list = source?.ToList();
            return list == null || list.Count == 0 ? defaultValue : list.Max();
        }

        public static TResult MaxOrDefault<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector, TResult defaultValue = default(TResult))
        {
            // A null source returns the default without ever calling the selector.
            return source == null ? defaultValue : source.Select(selector).MaxOrDefault(defaultValue);
        }

        public static T MinOrDefault<T>(this IEnumerable<T> source, T defaultValue = default(T))
        {
            var list = source?.ToList();
            return list == null || list.Count == 0 ? defaultValue : list.Min();
        }

        public static TResult MinOrDefault<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector, TResult defaultValue = default(TResult))
        {
            return source == null ? defaultValue : source.Select(selector).MinOrDefault(defaultValue);
        }
    }
}
