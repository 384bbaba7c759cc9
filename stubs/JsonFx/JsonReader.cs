// Stand-in for JsonFx's JsonReader: reads JSON into an object's public fields through
// Newtonsoft.Json; values read replace what the constructor put there instead of merging with it.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, PublicFieldsContract.Settings);
        }
    }
}
