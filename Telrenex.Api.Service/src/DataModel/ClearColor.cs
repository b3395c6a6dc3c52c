/*
 * Red, green and blue channel values written under the keys r, g and b; there is no alpha channel,
 * and ToJson writes the doubles as given without clamping them to any range.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    /// <summary>
    /// clear color object for the configuration object.
    /// </summary>
    public class ClearColor : IFastJsonObject
    {
        [JsonProperty(PropertyName = "r")]
        public double R { get; set; }

        [JsonProperty(PropertyName = "g")]
        public double G { get; set; }

        [JsonProperty(PropertyName = "b")]
        public double B { get; set; }

        public string ToJson()
        {
            var sw = new StringWriter();
            var jsonTextWriter = new JsonTextWriter(sw);
            jsonTextWriter.WriteStartObject();

            // These keys repeat the JsonProperty names above, so changing one side alone makes
            // ToJson and JsonConvert produce different objects.
            jsonTextWriter.WritePropertyWithValue("r", R);
            jsonTextWriter.WritePropertyWithValue("g", G);
            jsonTextWriter.WritePropertyWithValue("b", B);

            jsonTextWriter.WriteEndObject();
            return sw.ToString();
        }
    }
}
