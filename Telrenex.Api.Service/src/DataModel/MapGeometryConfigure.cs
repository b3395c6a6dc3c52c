namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Zalvalix.Utilities.Geometry;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="MapGeometryConfiguration" />.
    /// </summary>
    public class MapGeometryConfiguration : IFastJsonObject
    {
        /// <summary>
        /// Gets or sets a value indicating whether GenerateSkirt.
        /// </summary>
        [JsonProperty(PropertyName = "generate-skirt")]
        public bool GenerateSkirt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether CompressTextCoord.
        /// </summary>
        [JsonProperty(PropertyName = "compress-texcoord")]
        public bool CompressTextCoord { get; set; }

        /// <summary>
        /// Both flags are always written, so false is sent explicitly. The second key is spelled
        /// "compress-texcoord" even though the property is named CompressTextCoord.
        /// </summary>
        public string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                writer.WritePropertyWithValue("generate-skirt", GenerateSkirt);
                writer.WritePropertyWithValue("compress-texcoord", CompressTextCoord);

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }

    /// <summary>
    /// Defines the <see cref="MapGeometryConfigure" />.
    /// </summary>
    public class MapGeometryConfigure : Execute
    {
        /// <summary>
        /// Gets or sets the Configure.
        /// </summary>
        [JsonProperty(PropertyName = "configure")]
        public MapGeometryConfiguration Configure { get; set; }

        /// <summary>
        /// Same shape as MapConfigure: a single "configure" key holding raw nested JSON. A null
        /// Configure throws here.
        /// </summary>
        public override string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                // The raw text is not checked, so whatever MapGeometryConfiguration.ToJson returns
                // is embedded unchanged.
                writer.WritePropertyWithRawValue("configure", Configure.ToJson());
                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
