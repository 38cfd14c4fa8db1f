/*
 * Turns JSON text into plain objects by parsing it with System.Text.Json and walking the element
 * tree recursively. Deserialize handles null text and parse errors, then Read maps each value kind
 * to a .NET type, giving numbers as long when they fit and as double otherwise.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace ZStart.Core.Common
{
    /// <summary>
    /// Reads JSON text into plain objects: Dictionary&lt;string, object&gt;, List&lt;object&gt;, string,
    /// long (whole numbers), double, bool and null. Text that does not parse gives null.
    /// </summary>
    public static class MiniJson
    {
        public static object Deserialize(string json)
        {
            // A null text gives null instead of letting Parse throw.
            if (json == null) return null;
            try
            {
                // Trailing commas, as in [1,2,], are accepted, and the document is disposed only
                // after Read has copied its tree into plain objects.
                using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
                {
                    return Read(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    // A repeated key keeps its last value.
                    foreach (JsonProperty p in e.EnumerateObject()) dic[p.Name] = Read(p.Value);
                    return dic;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // 42 fits a long and returns 42L, while 1.5 or 1e30 falls through to double.
                    if (e.TryGetInt64(out l)) return l;
                    return double.Parse(e.GetRawText(), CultureInfo.InvariantCulture);
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
