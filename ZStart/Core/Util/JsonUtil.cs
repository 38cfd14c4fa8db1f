/*
 * Builds JSON text by hand. Every public FormatJson quotes the key with Quote and renders values
 * through Value, which picks a form by runtime type and calls Array for arrays, so element lists
 * and byte arrays share one set of rules.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ZStart.Core.Util
{
    /// <summary>
    /// Writes one "key":value pair of JSON text; the caller joins the pairs.
    /// </summary>
    public static class JsonUtil
    {
        public static string FormatJson<T>(string key, T[] values)
        {
            // A null array writes null; e.g. key "ids" with {1,2} gives "ids":[1,2].
            return Quote(key) + ":" + Array(values);
        }

        /// <summary>
        /// Numbers and booleans as they are, byte arrays as arrays of numbers, null as null, anything
        /// else as its text.
        /// </summary>
        public static string FormatJson(string key, object value)
        {
            return Quote(key) + ":" + Value(value);
        }

        /// <summary>
        /// A dictionary as the JSON text of an array of objects, one a pair:
        /// [{"keyName":key,"valueName":value},...].
        /// </summary>
        public static string FormatJson<K, V>(string keyName, string valueName, Dictionary<K, V> values)
        {
            StringBuilder sb = new StringBuilder("[");
            if (values != null)
            {
                foreach (KeyValuePair<K, V> pair in values)
                {
                    // The builder starts at "[", so a length over 1 means a pair is already
                    // written and a comma must go before the next.
                    if (sb.Length > 1) sb.Append(',');
                    // Keys and values are boxed so they go through Value; e.g. {1:"a"} with "id"
                    // and "name" gives {"id":1,"name":"a"}, and a null dictionary gives [].
                    sb.Append('{').Append(FormatJson(keyName, (object)pair.Key)).Append(',').Append(FormatJson(valueName, (object)pair.Value)).Append('}');
                }
            }
            return sb.Append(']').ToString();
        }

        private static string Array<T>(T[] values)
        {
            if (values == null) return "null";
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(Value(values[i]));
            }
            return sb.Append(']').ToString();
        }

        private static string Value(object value)
        {
            if (value == null) return "null";
            if (value is string) return Quote((string)value);
            // Checked before the number case so the text is lower-case true or false.
            if (value is bool) return (bool)value ? "true" : "false";
            if (value is byte[]) return Array((byte[])value);
            // Must come before IFormattable, which enums also implement; it writes the member's
            // number, not its name.
            if (value is System.Enum) return System.Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
            // Invariant culture keeps a dot as the decimal mark, e.g. 1.5f gives 1.5 under any
            // locale.
            if (value is System.IFormattable) return ((System.IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            // Any other object, including arrays other than byte[], becomes its quoted ToString
            // text.
            return Quote(value.ToString());
        }

        private static string Quote(string text)
        {
            if (text == null) return "null";
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }
}
