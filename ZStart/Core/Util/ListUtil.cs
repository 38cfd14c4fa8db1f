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
            if (list == null) return false;
            foreach (T item in list)
            {
                if (EqualityComparer<T>.Default.Equals(item, value)) return true;
            }
            return false;
        }

        public static string ArrayToString<T>(T[] array)
        {
            if (array == null) return string.Empty;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(array[i]);
            }
            return sb.ToString();
        }
    }
}
