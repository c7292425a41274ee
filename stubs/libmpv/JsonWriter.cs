// Stand-in for the JSON writer of the libmpv wrapper library, which is not to be had here.
// It hands the work on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace libmpv.Json
{
    public static class JsonWriter
    {
        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.Indented);
        }
    }
}
