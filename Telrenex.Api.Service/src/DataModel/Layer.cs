namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Zalvalix.Utilities.Geometry;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="Layer" />.
    /// </summary>
    public class Layer : IFastJsonObject
    {
        /// <summary>
        /// Gets or sets the Execute.
        /// </summary>
        [JsonProperty(PropertyName = "execute")]
        public Execute Execute { get; set; }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Priority.
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Visible.
        /// </summary>
        [JsonProperty(PropertyName = "visible")]
        public bool Visible { get; set; }

        /// <summary>
        /// Writes the layer with execute first and the scalar fields after it. The order of these
        /// keys is fixed.
        /// </summary>
        public string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                // A null Execute is written as JSON null. Calling Execute.ToJson on a null Execute
                // would throw.
                if (Execute == null)
                    writer.WritePropertyWithValue("execute", Execute);
                else
                    writer.WritePropertyWithRawValue("execute", Execute.ToJson());
                writer.WritePropertyWithValue("id", Id);
                writer.WritePropertyWithValue("name", Name);
                writer.WritePropertyWithValue("priority", Priority);
                writer.WritePropertyWithValue("type", Type);
                writer.WritePropertyWithValue("visible", Visible);

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
