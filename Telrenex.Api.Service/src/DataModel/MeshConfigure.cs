namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Zalvalix.Utilities.Geometry;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="MeshConfigure" />.
    /// </summary>
    public class MeshConfigure : Configure
    {
        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether OverlayRendering.
        /// </summary>
        [JsonProperty(PropertyName = "overlay-rendering")]
        public bool OverlayRendering { get; set; }

        /// <summary>
        /// Writes only type and overlay-rendering. Any base Configure members are not written here,
        /// because this override builds the whole object itself.
        /// </summary>
        public override string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                writer.WritePropertyWithValue("type", Type);
                writer.WritePropertyWithValue("overlay-rendering", OverlayRendering);

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
