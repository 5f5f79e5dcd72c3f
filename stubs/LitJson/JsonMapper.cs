// LitJson (working replacement): JsonMapper maps JSON onto public fields and properties and back, through Newtonsoft.Json.
using Newtonsoft.Json;

namespace LitJson
{
    public class JsonMapper
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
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
}
