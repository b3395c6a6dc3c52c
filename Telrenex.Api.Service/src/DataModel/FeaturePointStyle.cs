/*
 * Point styling with inner and outer sizes and colors plus zoom and billboard flags, written as a
 * six-key JSON object through the shared helper.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class FeaturePointStyle : IFastJsonObject
    {
        [JsonProperty(PropertyName = "point-inner-size")]
        public double PointInnerSize { get; set; }

        [JsonProperty(PropertyName = "point-outer-size")]
        public double PointOuterSize { get; set; }

        /// <summary>
        /// Colors are double arrays passed unchanged to the array helper; no length or range check
        /// happens here.
        /// </summary>
        [JsonProperty(PropertyName = "point-inner-color")]
        public double[] PointInnerColor { get; set; }

        [JsonProperty(PropertyName = "point-outer-color")]
        public double[] PointOuterColor { get; set; }

        [JsonProperty(PropertyName = "zoom-scale-point")]
        public bool ZoomScalePoint { get; set; }

        [JsonProperty(PropertyName = "billboard")]
        public bool Billboard { get; set; }
        public string ToJson()
        {
            var stringWriter = new StringWriter();

            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                jsonWriter.WriteStartObject();
                // Sizes come first, then colors, then flags; the literal keys repeat the attribute
                // names, so a renamed key must change in both places or reflection-based and
                // hand-written output differ.
                jsonWriter.WritePropertyWithValue("point-inner-size", PointInnerSize);
                jsonWriter.WritePropertyWithValue("point-outer-size", PointOuterSize);
                jsonWriter.WriteValueArray("point-inner-color", PointInnerColor);
                jsonWriter.WriteValueArray("point-outer-color", PointOuterColor);
                jsonWriter.WritePropertyWithValue("zoom-scale-point", ZoomScalePoint);
                jsonWriter.WritePropertyWithValue("billboard", Billboard);
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
