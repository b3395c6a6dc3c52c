/*
 * Describes a screenshot area as four integers, width, height, x and y, and writes them in that
 * fixed order into one JSON object; CmdGetScreenShot nests that object under "getScreenshot".
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public class Screenshot : IFastJsonObject
    {
        [JsonProperty(PropertyName = "width")]
        public int Width { get; set; }
        [JsonProperty(PropertyName = "height")]
        public int Height { get; set; }
        [JsonProperty(PropertyName = "x")]
        public int X { get; set; }
        [JsonProperty(PropertyName = "y")]
        public int Y { get; set; }

        public string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            
            // These keys must match the JsonProperty names so that ToJson and Json.NET's
            // attribute-driven serialization produce the same fields.
            jw.WritePropertyWithValue("width", Width);
            jw.WritePropertyWithValue("height", Height);
            jw.WritePropertyWithValue("x", X);
            jw.WritePropertyWithValue("y", Y);
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
