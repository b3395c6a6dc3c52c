/*
 * Line styling with inner and outer sizes and colors, mask-pattern settings, and zoom and
 * billboard flags. ToJson emits all eleven properties in declaration order through the shared
 * helper, with literal keys that must match the attributes.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class FeatureLineStyle : IFastJsonObject
    {
        [JsonProperty(PropertyName = "line-inner-size")]
        public double LineInnerSize { get; set; }

        [JsonProperty(PropertyName = "line-outer-size")]
        public double LineOuterSize { get; set; }

        /// <summary>
        /// The property names use a lowercase "color"; the key is "line-inner-color" regardless.
        /// </summary>
        [JsonProperty(PropertyName = "line-inner-color")]
        public double[] LineInnercolor { get; set; }

        [JsonProperty(PropertyName = "line-outer-color")]
        public double[] LineOutercolor { get; set; }

        [JsonProperty(PropertyName = "zoom-scale-line")]
        public bool ZoomScaleLine { get; set; }

        /// <summary>
        /// The pattern is an opaque string passed through as is.
        /// </summary>
        [JsonProperty(PropertyName = "line-mask-pattern")]
        public string LineMaskPattern { get; set; }

        /// <summary>
        /// The key spelling "nostep" differs from the property name; the key string is what appears
        /// in the output.
        /// </summary>
        [JsonProperty(PropertyName = "line-mask-nostep-zoom-scale")]
        public bool LineMaskNonStepZoomScale { get; set; }

        [JsonProperty(PropertyName = "line-mask-zoom-scale")]
        public bool LineMaskZoomScale { get; set; }

        [JsonProperty(PropertyName = "line-mask-size")]
        public double LineMaskSize { get; set; }

        [JsonProperty(PropertyName = "line-mask-expand")]
        public bool LineMaskExpand { get; set; }

        [JsonProperty(PropertyName = "billboard")]
        public bool Billboard { get; set; }
        public string ToJson()
        {
            var stringWriter = new StringWriter();

            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                // Sizes are doubles and colors are arrays; scalar keys go through
                // WritePropertyWithValue and arrays through WriteValueArray, so a new array
                // property needs the array helper.
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyWithValue("line-inner-size", LineInnerSize);
                jsonWriter.WritePropertyWithValue("line-outer-size", LineOuterSize);
                jsonWriter.WriteValueArray("line-inner-color", LineInnercolor);
                jsonWriter.WriteValueArray("line-outer-color", LineOutercolor);
                jsonWriter.WritePropertyWithValue("zoom-scale-line", ZoomScaleLine);
                jsonWriter.WritePropertyWithValue("line-mask-pattern", LineMaskPattern);
                jsonWriter.WritePropertyWithValue("line-mask-nostep-zoom-scale", LineMaskNonStepZoomScale);
                jsonWriter.WritePropertyWithValue("line-mask-zoom-scale", LineMaskZoomScale);
                jsonWriter.WritePropertyWithValue("line-mask-size", LineMaskSize);
                jsonWriter.WritePropertyWithValue("line-mask-expand", LineMaskExpand);
                jsonWriter.WritePropertyWithValue("billboard", Billboard);
                jsonWriter.WriteEndObject();

            }
            // The text is read after the using block has disposed the writer; a StringWriter still
            // returns its accumulated text once closed.
            return stringWriter.ToString();
        }
    }
}
