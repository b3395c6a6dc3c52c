/*
 * Carries a displayed area as longitude and latitude minimum and maximum, plus a zoom and an
 * integer z. It writes itself to JSON by hand with the same keys the attributes declare, and
 * GetDisplayBoundingBox embeds that text as a raw value.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class DisplayBoundingBox : IFastJsonObject
    {
        [JsonProperty(PropertyName = "aabb-max-longitude")]
        public double MaxLongitude { get; set; }

        [JsonProperty(PropertyName = "aabb-max-latitude")]
        public double MaxLatitude { get; set; }

        [JsonProperty(PropertyName = "aabb-min-longitude")]
        public double MinLongitude { get; set; }

        [JsonProperty(PropertyName = "aabb-min-latitude")]
        public double MinLatitude { get; set; }

        [JsonProperty(PropertyName = "zoom")]
        public double Zoom { get; set; }

        [JsonProperty(PropertyName = "z")]
        public int Z { get; set; }

        /// <summary>
        /// Writes the keys in a fixed order, maxima before minima; attribute-based reading and this
        /// method each spell the keys separately, so a renamed key must change in both places.
        /// </summary>
        public string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("aabb-max-longitude");
            writer.WriteValue(MaxLongitude);
            writer.WritePropertyName("aabb-max-latitude");
            writer.WriteValue(MaxLatitude);
            writer.WritePropertyName("aabb-min-longitude");
            writer.WriteValue(MinLongitude);
            writer.WritePropertyName("aabb-min-latitude");
            writer.WriteValue(MinLatitude);
            writer.WritePropertyName("zoom");
            writer.WriteValue(Zoom);
            writer.WritePropertyName("z");
            writer.WriteValue(Z);
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
