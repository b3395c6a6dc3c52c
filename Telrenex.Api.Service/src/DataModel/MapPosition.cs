namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Zalvalix.Utilities.Geometry;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="MapPosition" />.
    /// </summary>
    public class MapPosition : IFastJsonObject
    {
        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        [JsonProperty(PropertyName = "x")]
        public float X { get; set; }

        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
        [JsonProperty(PropertyName = "y")]
        public float Y { get; set; }

        /// <summary>
        /// Gets or sets the Zoom.
        /// </summary>
        [JsonProperty(PropertyName = "zoom")]
        public float Zoom { get; set; }

        /// <summary>
        /// X, Y and Zoom are floats, so values keep only float precision. All three keys are always
        /// present, even when a value is 0.
        /// </summary>
        public string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                writer.WritePropertyWithValue("x", X);
                writer.WritePropertyWithValue("y", Y);
                writer.WritePropertyWithValue("zoom", Zoom);

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
