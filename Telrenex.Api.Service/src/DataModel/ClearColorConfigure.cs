/*
 * Holds the same three channels as ClearColor but under the keys clear-r, clear-g and clear-b;
 * ToJson writes them in red, green, blue order and does not clamp the values.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    /// <summary>
    /// clear color object for the configuration object.
    /// </summary>
    public class ClearColorConfigure : IFastJsonObject
    {
        [JsonProperty(PropertyName = "clear-r")]
        public double Red { get; set; }

        [JsonProperty(PropertyName = "clear-g")]
        public double Green { get; set; }

        [JsonProperty(PropertyName = "clear-b")]
        public double Blue { get; set; }

        public string ToJson()
        {
            var sw = new StringWriter();
            var jsonTextWriter = new JsonTextWriter(sw);
            jsonTextWriter.WriteStartObject();

            // Property names must stay in step with the JsonProperty attributes above so
            // hand-written and reflective serialization match.
            jsonTextWriter.WritePropertyWithValue("clear-r", Red);
            jsonTextWriter.WritePropertyWithValue("clear-g", Green);
            jsonTextWriter.WritePropertyWithValue("clear-b", Blue);

            jsonTextWriter.WriteEndObject();
            return sw.ToString();
        }
    }
}
