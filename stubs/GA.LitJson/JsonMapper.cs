// The game's copy of LitJson, GA.LitJson (working replacement): the same JsonMapper as LitJson's.
namespace GA.LitJson
{
    public class JsonMapper : global::LitJson.JsonMapper
    {
    }
}
