// Everyplay's MiniJSON, EveryplayMiniJSON (working replacement): Json.Serialize through Newtonsoft.Json.
using Newtonsoft.Json;

namespace EveryplayMiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
