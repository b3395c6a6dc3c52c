/*
 * Text label styling: three colors as double arrays, point size, font, padding as an int array,
 * and four flags. ToJson writes all ten properties through the shared helper in a fixed order,
 * using literal keys that repeat the attribute names.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class FeatureLabelStyle : IFastJsonObject
    {
        /// <summary>
        /// Colors are plain double arrays; nothing here checks their length or range.
        /// </summary>
        [JsonProperty(PropertyName = "text-color")]
        public double[] TextColor { get; set; }

        [JsonProperty(PropertyName = "text-shadow-color")]
        public double[] TextShadowColor { get; set; }

        [JsonProperty(PropertyName = "text-background-color")]
        public double[] TextBackgroundColor { get; set; }

        [JsonProperty(PropertyName = "text-point-size")]
        public int TextPointSize { get; set; }

        [JsonProperty(PropertyName = "font")]
        public string Font { get; set; }

        /// <summary>
        /// The key is plural although the property name is singular.
        /// </summary>
        [JsonProperty(PropertyName = "zoom-scale-rasters")]
        public bool ZoomScaleRaster { get; set; }

        /// <summary>
        /// Padding goes through the same array helper as the colors, only with ints.
        /// </summary>
        [JsonProperty(PropertyName = "text-manual-padding")]
        public int[] TextManualPadding { get; set; }

        [JsonProperty(PropertyName = "depth-write-rasters")]
        public bool DepthWriteRasters { get; set; }

        [JsonProperty(PropertyName = "depth-test-rasters")]
        public bool DepthTestRasters { get; set; }

        [JsonProperty(PropertyName = "billboard")]
        public bool Billboard { get; set; }

        public string ToJson()
        {
            var stringWriter = new StringWriter();

            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                // The key strings below duplicate the attributes by hand, so renaming a key needs
                // an edit in both places or the two JSON forms diverge.
                jsonWriter.WriteStartObject();
                jsonWriter.WriteValueArray("text-color", TextColor);
                jsonWriter.WriteValueArray("text-shadow-color", TextShadowColor);
                jsonWriter.WriteValueArray("text-background-color", TextBackgroundColor);
                jsonWriter.WritePropertyWithValue("text-point-size", TextPointSize);
                jsonWriter.WritePropertyWithValue("font", Font);
                jsonWriter.WritePropertyWithValue("zoom-scale-rasters", ZoomScaleRaster);
                jsonWriter.WriteValueArray("text-manual-padding", TextManualPadding);
                jsonWriter.WritePropertyWithValue("depth-write-rasters", DepthWriteRasters);
                jsonWriter.WritePropertyWithValue("depth-test-rasters", DepthTestRasters);
                jsonWriter.WritePropertyWithValue("billboard", Billboard);
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
