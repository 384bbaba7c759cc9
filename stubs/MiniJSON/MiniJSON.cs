// Stand-in for MiniJSON (XUtil.MiniJSON): parses JSON through Newtonsoft.Json into ArrayList,
// Hashtable, double, string, bool or null.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace XUtil
{
    public static class MiniJSON
    {
        public static object jsonDecode(string json)
        {
            // Malformed JSON makes Newtonsoft.Json throw here, whereas MiniJSON's jsonDecode
            // returns null for input it cannot parse.
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                return convert(JToken.ReadFrom(reader));
            }
        }

        private static object convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Array:
                    ArrayList list = new ArrayList();
                    foreach (JToken item in token)
                    {
                        list.Add(convert(item));
                    }
                    return list;
                case JTokenType.Object:
                    Hashtable table = new Hashtable();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        table[property.Name] = convert(property.Value);
                    }
                    return table;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                    return null;
                default:
                    return token.Value<string>();
            }
        }
    }
}
