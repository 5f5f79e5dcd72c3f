// Boomlagoon.JSON (working replacement): JSONValue over a Newtonsoft.Json value.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
    public class JSONValue
    {
        readonly JValue value;

        public JSONValue(string str) { value = new JValue(str); }
        public JSONValue(double number) { value = new JValue(number); }

        public static implicit operator JSONValue(string str) { return new JSONValue(str); }
        public static implicit operator JSONValue(double number) { return new JSONValue(number); }

        public override string ToString() { return value.ToString(Formatting.None); }
    }
}
