// Stand-in for the JSON reader of the libmpv wrapper library, which is not to be had here.
// It hands the work on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace libmpv.Json
{
    public static class JsonParser
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
