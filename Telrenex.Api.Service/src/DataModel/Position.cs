/*
 * Holds an integer x/y pair and writes it by hand as a compact JSON object through a
 * JsonTextWriter over a StringWriter, using the same key names that the JsonProperty attributes
 * give Json.NET.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public class Position : IFastJsonObject
    {
        [JsonProperty(PropertyName = "x")]
        public int X { get; set; }

        [JsonProperty(PropertyName = "y")]
        public int Y { get; set; }

        public string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyWithValue("x", X);
            jw.WritePropertyWithValue("y", Y);
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
