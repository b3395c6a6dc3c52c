/*
 * Sets the default selection style: a scale factor, inner and outer colors with their blend
 * factors, a custom-style flag and a projection string, which ToJson writes in a fixed order under
 * kebab-case keys that repeat the JsonProperty names.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
        public class SetDefaultStyle : IFastJsonObject
        {

            [JsonProperty(PropertyName = "selection-scale-factor")]
            public double SelectionScaleFactor { get; set; }

            [JsonProperty(PropertyName = "selection-inner-color")]
            public double[] SelectionInnerColor { get; set; }

            [JsonProperty(PropertyName = "selection-inner-blend-factor")]
            public double SelectionInnerBlendFactor { get; set; }

            [JsonProperty(PropertyName = "selection-outer-color")]
            public double[] SelectionOuterColor { get; set; }

            [JsonProperty(PropertyName = "selection-outer-blend-factor")]
            public double SelectionOuterBlendFactor { get; set; }

            [JsonProperty(PropertyName = "use-custom-style")]
            public bool UseCustomStyle { get; set; }
           
            [JsonProperty(PropertyName = "projection")]
            public string Projection { get; set; }


            /// <summary>
            /// Each of the seven properties gets one write call, in the same order as the
            /// declarations; changing a key here without changing its attribute makes the two
            /// serialization paths disagree.
            /// </summary>
            public string ToJson()
            {
                var sw = new StringWriter();
                JsonTextWriter jw = new JsonTextWriter(sw);
                jw.WriteStartObject();
                jw.WritePropertyWithValue("selection-scale-factor", SelectionScaleFactor);
                // Both color arrays go through WriteValueArray, which takes the key and the whole
                // array together, unlike the scalar fields.
                jw.WriteValueArray("selection-inner-color", SelectionInnerColor);
                jw.WritePropertyWithValue("selection-inner-blend-factor", SelectionInnerBlendFactor);
                jw.WriteValueArray("selection-outer-color", SelectionOuterColor);
                jw.WritePropertyWithValue("selection-outer-blend-factor", SelectionOuterBlendFactor);
                jw.WritePropertyWithValue("use-custom-style", UseCustomStyle);
                jw.WritePropertyWithValue("projection", Projection);
                jw.WriteEndObject();
                return sw.ToString();
            }
        }
}
