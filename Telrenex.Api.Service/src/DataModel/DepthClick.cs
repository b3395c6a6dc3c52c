/*
 * Data holder for a click's action, integer x and y, and per-layer hit info; it has no ToJson, so
 * only attribute-based serialization applies.
 */
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class DepthClick
    {
        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }

        [JsonProperty(PropertyName = "x")]
        public int X { get; set; }

        [JsonProperty(PropertyName = "y")]
        public int Y { get; set; }

        [JsonProperty(PropertyName = "hits")]
        public LayerClickInfo[] LayerClickInfo { get; set; }
    }
}
