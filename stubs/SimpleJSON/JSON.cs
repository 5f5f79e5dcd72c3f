// SimpleJSON (working replacement): JSON.Parse and JSONNode over Newtonsoft.Json tokens.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
                return new JSONNode(JToken.ReadFrom(reader));
        }
    }

    public class JSONNode
    {
        readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        public JSONNode this[string aKey]
        {
            get { var obj = token as JObject; return new JSONNode(obj != null ? obj[aKey] : null); }
        }

        public JSONNode this[int aIndex]
        {
            get { var array = token as JArray; return new JSONNode(array != null && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null); }
        }

        public int Count { get { return token is JContainer ? ((JContainer)token).Count : 0; } }

        public static implicit operator string(JSONNode d)
        {
            if (d == null || d.token == null) return null;
            var value = d.token as JValue;
            if (value == null) return string.Empty;
            if (value.Type == JTokenType.Null) return "null";
            if (value.Type == JTokenType.Boolean) return (bool)value.Value ? "true" : "false";
            return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
        }

        public override string ToString() { return token != null ? token.ToString(Formatting.None) : string.Empty; }
    }
}
