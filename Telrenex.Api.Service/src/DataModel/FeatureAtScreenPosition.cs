/*
 * Describes a feature lookup at a screen pixel: integer x and y, a search radius, and three flags.
 * Each JSON key is a private constant used by both the attribute and ToJson, so the two
 * serializations cannot drift apart.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class FeatureAtScreenPosition:IFastJsonObject
    {
        private const string PropertyX = "x";
        private const string PropertyY = "y";
        private const string PropertyRadius = "radius";
        private const string PropertyAsynchronous = "asynchronous";
        private const string PropertyReturnOccludedFeatures = "return-occluded-features";
        private const string PropertyReturnDistance = "return-distance";

        [JsonProperty(PropertyName = PropertyX)]
        public int X { get; set; }

        [JsonProperty(PropertyName = PropertyY)]
        public int Y { get; set; }

        /// <summary>
        /// Radius is a double, while X and Y are whole pixel coordinates.
        /// </summary>
        [JsonProperty(PropertyName = PropertyRadius)]
        public double Radius { get; set; }

        [JsonProperty(PropertyName = PropertyAsynchronous)]
        public bool Asynchronous { get; set; }

        [JsonProperty(PropertyName = PropertyReturnOccludedFeatures)]
        public bool ReturnOccludedFeatures { get; set; }

        [JsonProperty(PropertyName = PropertyReturnDistance)]
        public bool ReturnDistance { get; set; }

        public string ToJson()
        {
            var stringWriter = new StringWriter();

            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                // All six properties go to the helper in declaration order on every call, so
                // default values such as a zero radius or false flags are passed along too; for X
                // 10, Y 20, Radius 5 the object opens with x, y and radius in that order.
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyWithValue(PropertyX, X);
                jsonWriter.WritePropertyWithValue(PropertyY, Y);
                jsonWriter.WritePropertyWithValue(PropertyRadius, Radius);
                jsonWriter.WritePropertyWithValue(PropertyAsynchronous, Asynchronous);
                jsonWriter.WritePropertyWithValue(PropertyReturnOccludedFeatures, ReturnOccludedFeatures);
                jsonWriter.WritePropertyWithValue(PropertyReturnDistance, ReturnDistance);
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
