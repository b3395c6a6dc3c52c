/*
 * Two serializers nest here. MapConfiguration writes the map type and blending time as a flat
 * object. MapConfigure, an Execute subtype, places that object's JSON text under a configure key.
 * Callers serialize the outer MapConfigure, whose ToJson calls the inner one, so the result is a
 * two-level object.
 */
namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Zalvalix.Utilities.Geometry;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Defines the <see cref="MapConfiguration" />.
    /// </summary>
    public class MapConfiguration : IFastJsonObject
    {
        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        /// <summary>
        /// Gets or sets the BlendingTime.
        /// </summary>
        [JsonProperty(PropertyName = "blending-time")]
        public int BlendingTime { get; set; }

        public string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                // The order of these calls fixes the key order, so type comes before
                // blending-time.
                writer.WritePropertyWithValue("type", Type);
                writer.WritePropertyWithValue("blending-time", BlendingTime);

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }

    /// <summary>
    /// Defines the <see cref="MapConfigure" />.
    /// </summary>
    public class MapConfigure : Execute
    {
        /// <summary>
        /// Gets or sets the Configure.
        /// </summary>
        [JsonProperty(PropertyName = "configure")]
        public MapConfiguration Configure { get; set; }

        public override string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                // Configure must not be null: its ToJson is called without a check, so a missing
                // configuration throws instead of writing null.
                writer.WritePropertyWithRawValue("configure", Configure.ToJson());

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
