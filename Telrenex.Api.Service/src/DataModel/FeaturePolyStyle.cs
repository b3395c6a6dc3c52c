/*
 * Polygon styling with a zoom flag, inner and outer colors and an outer size, written by hand as a
 * four-key JSON object.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class FeaturePolyStyle : IFastJsonObject
    {
        [JsonProperty(PropertyName = "zoom-scale-poly")]
        public bool ZoomScalePoly { get; set; }

        [JsonProperty(PropertyName = "poly-inner-color")]
        public double[] PolyInnerColor { get; set; }

        [JsonProperty(PropertyName = "poly-outer-color")]
        public double[] PolyOuterColor { get; set; }

        /// <summary>
        /// Only the outer edge has a size; there is no inner size property.
        /// </summary>
        [JsonProperty(PropertyName = "poly-outer-size")]
        public double PolyOuterSize { get; set; }

        public string ToJson()
        {
            var stringWriter = new StringWriter();

            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                // Keys are literals matching the attributes; colors go through the array helper
                // and scalars through the value helper.
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyWithValue("zoom-scale-poly", ZoomScalePoly);
                jsonWriter.WriteValueArray("poly-inner-color", PolyInnerColor);
                jsonWriter.WriteValueArray("poly-outer-color", PolyOuterColor);
                jsonWriter.WritePropertyWithValue("poly-outer-size", PolyOuterSize);
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
