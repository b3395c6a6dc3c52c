namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Zalvalix.Utilities.Geometry;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="MovePoint" />.
    /// </summary>
    public class MovePoint : IFastJsonObject
    {
        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        [JsonProperty(PropertyName = "x")]
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
        [JsonProperty(PropertyName = "y")]
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the Z.
        /// </summary>
        [JsonProperty(PropertyName = "z")]
        public double Z { get; set; }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the PointIndex.
        /// </summary>
        [JsonProperty(PropertyName = "point-index")]
        public int PointIndex { get; set; }

        /// <summary>
        /// Writes the coordinates first, then id, name and point-index. Null Id or Name values are
        /// written as JSON null. PointIndex defaults to 0, which is indistinguishable from a real
        /// first index.
        /// </summary>
        public string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                // X, Y and Z are doubles and keep full precision in the text.
                writer.WritePropertyWithValue("x", X);
                writer.WritePropertyWithValue("y", Y);
                writer.WritePropertyWithValue("z", Z);
                writer.WritePropertyWithValue("id", Id);
                writer.WritePropertyWithValue("name", Name);
                writer.WritePropertyWithValue("point-index", PointIndex);

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
