// LitJson (working replacement): JsonMapper maps JSON onto public fields and properties and back, through Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonMapper
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
            Converters = { new NumberAsObjectConverter() },
        };

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Settings);
        }
    }

    /// <summary>As LitJson does, a whole number read into an object is an int when it fits.</summary>
    class NumberAsObjectConverter : JsonConverter
    {
        public override bool CanWrite { get { return false; } }
        public override bool CanConvert(Type objectType) { return objectType == typeof(object); }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Integer)
            {
                var number = Convert.ToInt64(reader.Value);
                return number >= int.MinValue && number <= int.MaxValue ? (object)(int)number : number;
            }
            if (reader.TokenType == JsonToken.StartObject || reader.TokenType == JsonToken.StartArray) return JToken.Load(reader);
            return reader.Value;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }
    }
}
