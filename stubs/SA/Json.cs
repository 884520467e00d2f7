// Stand-in for Stan's Assets' JSON helper SA.Common.Data.Json (MiniJSON-style), handing the work
// to System.Text.Json. Deserialize gives Dictionary<string, object>, List<object>, string,
// long or double, bool or null; Serialize writes dictionaries, lists and plain values.
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SA.Common.Data
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static readonly JsonSerializerOptions Options =
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(Plain(obj), Options);
        }

        // Turns any dictionary or list into types System.Text.Json writes as JSON objects/arrays.
        static object Plain(object o)
        {
            if (o == null || o is string) return o;
            var dict = o as IDictionary;
            if (dict != null)
            {
                var d = new Dictionary<string, object>();
                foreach (DictionaryEntry kv in dict) d[kv.Key.ToString()] = Plain(kv.Value);
                return d;
            }
            var list = o as IEnumerable;
            if (list != null)
            {
                var l = new List<object>();
                foreach (object x in list) l.Add(Plain(x));
                return l;
            }
            if (o is char) return o.ToString();
            if (o.GetType().IsEnum) return o.ToString();
            // Any other object goes to System.Text.Json as it is, which writes its public
            // properties as a JSON object, unlike MiniJSON, which writes such a value's ToString()
            // as a JSON string.
            return o;
        }
    }
}
