/*
 * JSON shape of a virtual source with camel-case keys set by the attributes; it has no ToJson, so
 * SerializerHelper sends it through JsonConvert.
 */
using Newtonsoft.Json;

namespace Telrenex.Api.Service
{
    public class VirtualSource
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "saveToCache")]
        public bool SaveToCache { get; set; }

        [JsonProperty(PropertyName = "threadCount")]
        public int ThreadCount { get; set; }
    }
}
