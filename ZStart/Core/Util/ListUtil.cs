/*
 * Null-tolerant helpers for collections and arrays: IsNull and HasElement return a result for a
 * null list instead of throwing.
 */
using System.Collections.Generic;
using System.Text;

namespace ZStart.Core.Util
{
    public static class ListUtil
    {
        /// <summary>
        /// True for a null or empty list.
        /// </summary>
        public static bool IsNull<T>(this ICollection<T> list)
        {
            return list == null || list.Count == 0;
        }

        public static bool HasElement<T>(this ICollection<T> list, T value)
        {
            // Uses the collection's own Contains, so a HashSet compares with its comparer.
            return list != null && list.Contains(value);
        }

        public static string ArrayToString<T>(T[] array)
        {
            // Elements are joined by commas, e.g. {1,2,3} gives "1,2,3".
            return array == null ? string.Empty : string.Join(",", array);
        }
    }
}
