/*
 * Describes a named texture and whether it is projected, and writes both as a JSON object with the
 * keys name and projected; its JsonProperty attributes give Json.NET's reflection serializer the
 * same key names.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public class Texture : IFastJsonObject
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "projected")]
        public bool Projected { get; set; }

        [JsonProperty(PropertyName = "transform")]
        public double[] Transform { get; set; }


        public string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyWithValue("name", Name);
            jw.WritePropertyWithValue("projected", Projected);
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
