using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using ZStart.Core.Util;

namespace ZStart.Core.Manager
{
    /// <summary>
    /// The game's texts, from the language files in Data/Language: "key=text" lines; a text may hold
    /// {0}, {1} ... for the values given. A key with no text shows the key.
    /// </summary>
    public static class ZLanguageManager
    {
        private static Dictionary<string, string> popupwins;
        private static Dictionary<string, string> exceptions;
        private static List<string>[] names;

        private static Dictionary<string, string> Load(string path)
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            foreach (string line in StringUtil.GetTextByPath(path).Split('\n'))
            {
                int index = line.IndexOf('=');
                if (index > 0 && !line.StartsWith("#")) table[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim().Replace("\\n", "\n");
            }
            return table;
        }

        private static string Get(Dictionary<string, string> table, string key, object[] args)
        {
            string text;
            if (!table.TryGetValue(key, out text)) return key;
            // Asked for without its values (VIPPanel's gem bonus, its number shown beside it), a text shows none.
            return args == null || args.Length == 0 ? Regex.Replace(text, @" ?\{\d+\}", "") : string.Format(text, args);
        }

        public static string GetPopupwin(string key, params object[] args)
        {
            if (popupwins == null) popupwins = Load("Language/Popupwin");
            return Get(popupwins, key, args);
        }

        public static string GetException(string key, params object[] args)
        {
            if (exceptions == null) exceptions = Load("Language/Exception");
            return Get(exceptions, key, args);
        }

        /// <summary>
        /// A random name of the language file's names: a boy's name (Boy.N) or a girl's (Girl.N).
        /// </summary>
        public static string GetRandomName(bool boy)
        {
            if (names == null)
            {
                names = new List<string>[] { new List<string>(), new List<string>() };
                foreach (KeyValuePair<string, string> pair in Load("Language/Names"))
                {
                    names[pair.Key.StartsWith("Boy") ? 1 : 0].Add(pair.Value);
                }
            }
            List<string> list = names[boy ? 1 : 0];
            return list.Count == 0 ? string.Empty : list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static string GetRandomName()
        {
            return GetRandomName(UnityEngine.Random.Range(0, 2) == 1);
        }
    }
}
