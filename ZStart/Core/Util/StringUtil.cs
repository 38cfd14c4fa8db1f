using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ZStart.Core.Util
{
    /// <summary>
    /// Number lists in config text: values split by ',', groups split by ';'.
    /// </summary>
    public static class StringUtil
    {
        private static string[] Split(string text, char separator)
        {
            if (string.IsNullOrEmpty(text)) return new string[0];
            return text.Split(new char[] { separator }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        public static int[] StringToInts(string text)
        {
            string[] parts = Split(text, ',');
            int[] values = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++) values[i] = int.Parse(parts[i].Trim());
            return values;
        }

        public static long[] StringToLongs(string text)
        {
            string[] parts = Split(text, ',');
            long[] values = new long[parts.Length];
            for (int i = 0; i < parts.Length; i++) values[i] = long.Parse(parts[i].Trim());
            return values;
        }

        /// <summary>
        /// "1,2;3,4" gives {1,2} and {3,4}.
        /// </summary>
        public static List<int[]> StringToIntsList(string text)
        {
            List<int[]> list = new List<int[]>();
            foreach (string group in Split(text, ';')) list.Add(StringToInts(group));
            return list;
        }

        /// <summary>
        /// "id,number;id,number" as a dictionary of numbers by id.
        /// </summary>
        public static Dictionary<long, int> String2Dictionary(string text)
        {
            Dictionary<long, int> dic = new Dictionary<long, int>();
            foreach (string pair in Split(text, ';'))
            {
                long[] values = StringToLongs(pair);
                if (values.Length > 1) dic[values[0]] = (int)values[1];
            }
            return dic;
        }

        /// <summary>
        /// The text of a text asset of the Data folder, or an empty string.
        /// </summary>
        public static string GetTextByPath(string path)
        {
            TextAsset asset = Resources.Load<TextAsset>(path);
            return asset == null ? string.Empty : asset.text;
        }

        /// <summary>
        /// A titled list of the items, one a line.
        /// </summary>
        public static string FormatString<T>(IList<T> list, string title)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('\n').Append(title).Append(':');
            if (list != null)
            {
                foreach (T item in list) sb.Append("\n  ").Append(item);
            }
            return sb.ToString();
        }
    }
}
