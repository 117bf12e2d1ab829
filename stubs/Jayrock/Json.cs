// Stand-in for the Jayrock JSON library, which NuGet does not serve. It holds only the members
// that BeldeRix calls and hands parsing and writing to Newtonsoft.Json.
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Jayrock.Json
{
    /// <summary>A parsed JSON object; values come back as text, numbers, JsonObject or JsonArray.</summary>
    public class JsonObject
    {
        private readonly JObject obj;

        public JsonObject(JObject o) { obj = o; }

        public bool Contains(string key) { return obj.ContainsKey(key); }

        public object this[string key] { get { return Conversion.JsonConvert.Wrap(obj[key]); } }

        public override string ToString() { return obj.ToString(Formatting.None); }
    }

    /// <summary>A parsed JSON array.</summary>
    public class JsonArray : IEnumerable
    {
        private readonly JArray arr;

        public JsonArray(JArray a) { arr = a; }

        public int Length { get { return arr.Count; } }

        public IEnumerator GetEnumerator() { return arr.Select(Conversion.JsonConvert.Wrap).GetEnumerator(); }

        public override string ToString() { return arr.ToString(Formatting.None); }
    }
}

namespace Jayrock.Json.Conversion
{
    public static class JsonConvert
    {
        public static object Import(string text) { return Wrap(Parse(text)); }

        public static T Import<T>(string text) { return (T)Import(text); }

        public static string ExportToString(object value) { return Newtonsoft.Json.JsonConvert.SerializeObject(value); }

        private static JToken Parse(string text)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(text)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Decimal;
                return JToken.ReadFrom(reader);
            }
        }

        internal static object Wrap(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            if (token is JObject) return new JsonObject((JObject)token);
            if (token is JArray) return new JsonArray((JArray)token);
            return ((JValue)token).Value;
        }
    }
}
