// GameSparks client SDK (working replacement): GSData over a dictionary, the request data, and JSON through Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    [JsonConverter(typeof(GSDataConverter))]
    public class GSData
    {
        readonly IDictionary<string, object> data;

        public GSData() : this(new Dictionary<string, object>()) { }
        public GSData(IDictionary<string, object> data) { this.data = data ?? new Dictionary<string, object>(); }

        public IDictionary<string, object> BaseData { get { return data; } }
        public string JSON { get { return GSJson.To(this); } }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }

        object Get(string key) { return data.TryGetValue(key, out var v) ? v : null; }

        T? Number<T>(string key) where T : struct
        {
            var v = Get(key);
            if (v == null || v is string || v is bool || !(v is IConvertible)) return null;
            return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
        }

        public string GetString(string key) { return Get(key) as string; }
        public int? GetInt(string key) { return Number<int>(key); }
        public long? GetLong(string key) { return Number<long>(key); }
        public long? GetNumber(string key) { return Number<long>(key); }
        public double? GetDouble(string key) { return Number<double>(key); }
        public float? GetFloat(string key) { return Number<float>(key); }
        public bool? GetBoolean(string key) { return Get(key) as bool?; }

        public GSData GetGSData(string key) { return ToData(Get(key)); }
        public List<GSData> GetGSDataList(string key) { return List(key, ToData); }
        public List<GSData> GetObjectList(string key) { return List(key, ToData); }
        public List<string> GetStringList(string key) { return List(key, v => v as string); }
        public List<int> GetIntList(string key) { return List(key, v => Convert.ToInt32(v, CultureInfo.InvariantCulture)); }

        List<T> List<T>(string key, Func<object, T> convert)
        {
            var v = Get(key);
            if (!(v is IEnumerable items) || v is string) return null;
            return items.Cast<object>().Select(convert).ToList();
        }

        static GSData ToData(object v)
        {
            if (v is GSData d) return d;
            return v is IDictionary<string, object> dict ? new GSData(dict) : null;
        }

        public override string ToString() { return JSON; }
    }

    public class GSObject : GSData
    {
        public GSObject() { }
        public GSObject(IDictionary<string, object> data) : base(data) { }
    }

    public class GSRequestData : GSData
    {
        public GSRequestData() { }
        public GSRequestData(IDictionary<string, object> data) : base(data) { }

        GSRequestData Add(string key, object value)
        {
            BaseData[key] = value;
            return this;
        }

        public GSRequestData AddString(string key, string value) { return Add(key, value); }
        public GSRequestData AddNumber(string key, long value) { return Add(key, value); }
        public GSRequestData AddBoolean(string key, bool value) { return Add(key, value); }
        public GSRequestData AddObject(string key, GSData value) { return Add(key, value); }
        public GSRequestData AddStringList(string key, List<string> value) { return Add(key, value); }
    }

    public class GSEnumerable<T> : IEnumerable<T>
    {
        readonly List<T> items;

        public GSEnumerable(IEnumerable<GSData> data, Func<GSData, T> create)
        {
            items = (data ?? Enumerable.Empty<GSData>()).Select(create).ToList();
        }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class GSJson
    {
        public static string To(object value) { return JsonConvert.SerializeObject(value); }

        /// <summary>Objects come back as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, numbers as long or double.</summary>
        public static object From(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return Plain(JToken.ReadFrom(reader));
        }

        static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return token.Select(Plain).ToList();
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                default: return ((JValue)token).Value;
            }
        }
    }

    class GSDataConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) { return typeof(GSData).IsAssignableFrom(objectType); }
        public override bool CanRead { get { return false; } }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) { throw new NotSupportedException(); }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { serializer.Serialize(writer, ((GSData)value).BaseData); }
    }
}
