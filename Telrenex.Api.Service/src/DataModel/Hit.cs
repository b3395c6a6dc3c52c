namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Zalvalix.Utilities.Geometry;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="Hit" />.
    /// </summary>
    public class Hit : IFastJsonObject
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the MaxDistance.
        /// </summary>
        [JsonProperty(PropertyName = "max-distance")]
        public double MaxDistance { get; set; }

        /// <summary>
        /// Gets or sets the MinDistance.
        /// </summary>
        [JsonProperty(PropertyName = "min-distance")]
        public double MinDistance { get; set; }

        /// <summary>
        /// Writes the hit by hand in the same key order as the JsonProperty names: id,
        /// max-distance, then min-distance. A null Id is written as JSON null.
        /// </summary>
        public string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                // The JsonTextWriter only writes into the StringWriter, so the text is read after
                // the using block, once the closing brace has been written.
                writer.WriteStartObject();

                writer.WritePropertyWithValue("id", Id);
                writer.WritePropertyWithValue("max-distance", MaxDistance);
                writer.WritePropertyWithValue("min-distance", MinDistance);

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
