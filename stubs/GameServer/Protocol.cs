// Stand-in for the game's HTTP server: a plain stand-in that lets the client's jobs run; the real
// server is not rebuilt. This file decodes a request exactly as BaseMessager.CreatePostForm builds
// it and writes the reply in the form that BaseMessager.CheckResult reads (shared/protocol.md §1-§2).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    /// <summary>An operation refused with an ExceptionState code (SelneRo/IO/Enum/Enum.cs).</summary>
    internal class OpError : Exception
    {
        public readonly int Code;
        public OpError(int code) : base("ErrID " + code) { Code = code; }
    }

    /// <summary>
    /// The ExceptionState codes that the stand-in answers with, plus 54 for an unpaid payment. The client
    /// has no code for too few coins: a coin shortfall answers Required (Node_RequiredFail).
    /// </summary>
    internal static class Err
    {
        public const int NoAccount = 1, PhoneExists = 3, PhoneCode = 4, BindFailed = 5, LoginFailed = 6,
            PhoneError = 7, ChangePsw = 8, ResetPsw = 9, System = 10, Cookies = 20, RoleNotFound = 30,
            NeedCreate = 40, RoleExists = 50, Gem = 51, Power = 52, Star = 53, Unpaid = 54,
            NodeNotOpen = 60, OtherZone = 70, NotExist = 80, Required = 90, IdError = 100, Opened = 110,
            Strongest = 350;
    }

    /// <summary>One decoded request: the outer session and the module, opt and flat body.</summary>
    internal class Request
    {
        public string Cookies = "";
        public int Module;
        public int Opt;
        public JsonElement Body;

        /// <summary>
        /// Form field v = {"Cookies":..,"Data":bytes}; Data = gzip or UTF-8 of
        /// {"ModuleId":m,"MsgId":opt,"MsgBody":bytes}; MsgBody = UTF-8 JSON of the request keys.
        /// </summary>
        public static Request Parse(string httpBody)
        {
            string v = httpBody.TrimStart().StartsWith("{") ? httpBody : FormField(httpBody, "v");
            if (string.IsNullOrEmpty(v)) throw new OpError(Err.System);
            JsonElement outer = JsonDocument.Parse(v).RootElement;
            Request r = new Request();
            if (outer.TryGetProperty("Cookies", out JsonElement c) && c.ValueKind == JsonValueKind.String) r.Cookies = c.GetString();
            JsonElement inner = ParseBytes(outer.GetProperty("Data"), true);
            r.Module = (int)ToLong(inner.GetProperty("ModuleId"));
            r.Opt = (int)ToLong(inner.GetProperty("MsgId"));
            r.Body = inner.TryGetProperty("MsgBody", out JsonElement b) ? ParseBytes(b, false) : Empty();
            if (r.Body.ValueKind != JsonValueKind.Object) r.Body = Empty();
            return r;
        }

        private static string FormField(string form, string name)
        {
            foreach (string pair in form.Split('&'))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                if (key == name) return eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return null;
        }

        private static JsonElement Empty() { return JsonDocument.Parse("{}").RootElement; }

        /// <summary>A byte field: a JSON array of 0..255, a base64 string, or (leniently) the object itself.</summary>
        private static JsonElement ParseBytes(JsonElement e, bool mayBeGzip)
        {
            byte[] bytes;
            if (e.ValueKind == JsonValueKind.Object) return e;
            if (e.ValueKind == JsonValueKind.Array)
            {
                bytes = new byte[e.GetArrayLength()];
                int i = 0;
                foreach (JsonElement n in e.EnumerateArray()) bytes[i++] = (byte)ToLong(n);
            }
            else if (e.ValueKind == JsonValueKind.String)
            {
                string s = e.GetString();
                if (s.TrimStart().StartsWith("{")) bytes = Encoding.UTF8.GetBytes(s);
                else bytes = Convert.FromBase64String(s);
            }
            else return Empty();
            if (mayBeGzip && bytes.Length > 2 && bytes[0] == 0x1F && bytes[1] == 0x8B)
            {
                using (GZipStream gz = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                using (MemoryStream ms = new MemoryStream())
                {
                    gz.CopyTo(ms);
                    bytes = ms.ToArray();
                }
            }
            string text = Encoding.UTF8.GetString(bytes).Trim();
            return text.Length == 0 ? Empty() : JsonDocument.Parse(text).RootElement;
        }

        /// <summary>An integral JSON number, a numeric string or a bool.</summary>
        public static long ToLong(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (long)e.GetDouble();
                case JsonValueKind.String: return long.TryParse(e.GetString().Trim(), out long s) ? s : 0;
                case JsonValueKind.True: return 1;
                default: return 0;
            }
        }

        public string Str(string key)
        {
            if (!Body.TryGetProperty(key, out JsonElement e) || e.ValueKind == JsonValueKind.Null) return "";
            return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
        }

        public long Long(string key) { return Field(Body, key); }

        public int Int(string key) { return (int)Long(key); }

        /// <summary>A list of ids: a JSON array, a string holding one, or a single value.</summary>
        public List<long> Longs(string key)
        {
            List<long> list = new List<long>();
            if (!Body.TryGetProperty(key, out JsonElement e)) return list;
            JsonElement arr = Nested(e);
            if (arr.ValueKind == JsonValueKind.Array) foreach (JsonElement n in arr.EnumerateArray()) list.Add(ToLong(n));
            else if (arr.ValueKind == JsonValueKind.Number || arr.ValueKind == JsonValueKind.String) list.Add(ToLong(arr));
            return list;
        }

        /// <summary>A nested list of records (Items, UsedProps, UseProps): an array or a JSON string holding one.</summary>
        public List<JsonElement> Objects(string key)
        {
            List<JsonElement> list = new List<JsonElement>();
            if (!Body.TryGetProperty(key, out JsonElement e)) return list;
            JsonElement arr = Nested(e);
            if (arr.ValueKind == JsonValueKind.Object) list.Add(arr);
            else if (arr.ValueKind == JsonValueKind.Array)
                foreach (JsonElement o in arr.EnumerateArray()) if (o.ValueKind == JsonValueKind.Object) list.Add(o);
            return list;
        }

        private static JsonElement Nested(JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.String) return e;
            string s = e.GetString().Trim();
            if (s.Length == 0) return default(JsonElement);
            if (s.StartsWith("{")) s = "[" + s + "]";
            if (!s.StartsWith("[")) return e;
            return JsonDocument.Parse(s).RootElement;
        }

        /// <summary>A field of a nested record, by name.</summary>
        public static long Field(JsonElement o, string key) { return o.TryGetProperty(key, out JsonElement e) ? ToLong(e) : 0; }
    }

    internal static class Reply
    {
        /// <summary>{"ErrID":e,"Data":{"ModuleId":m,"MsgId":opt,"MsgBody":{...}}}; MsgBody is {} on an error.</summary>
        public static string Write(int err, int module, int opt, Dictionary<string, object> body)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "ModuleId", module }, { "MsgId", opt }, { "MsgBody", err == 0 && body != null ? body : new Dictionary<string, object>() }
            };
            return JsonSerializer.Serialize(new Dictionary<string, object> { { "ErrID", err }, { "Data", data } });
        }
    }
}
