/*
 * Holds a map position under the "configure" key; it has no hand-written JSON.
 */
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class FeatureConfiguration
    {
        [JsonProperty(PropertyName = "configure")]
        public MapPosition Configure { get; set; }
    }
}
