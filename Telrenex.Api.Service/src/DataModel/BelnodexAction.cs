/*
 * Serializes an action name and its hit records into a JSON object by hand with a JsonTextWriter,
 * handing the records array to the WriteRawArray extension instead of reflecting over the
 * attributes.
 */
namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Zalvalix.Utilities.Geometry;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="BelnodexAction" />.
    /// </summary>
    public class BelnodexAction : IFastJsonObject
    {
        /// <summary>
        /// Gets or sets the Action.
        /// </summary>
        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }

        /// <summary>
        /// Gets or sets the Records.
        /// </summary>
        [JsonProperty(PropertyName = "hit-records")]
        public HitRecord[] Records { get; set; }

        /// <summary>
        /// Keys written here repeat the JsonProperty names, so renaming one without the other makes
        /// the two disagree.
        /// </summary>
        public string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                writer.WritePropertyName("action");
                writer.WriteValue(Action);

                // WriteRawArray receives the property name too, so no separate WritePropertyName
                // call precedes it.
                writer.WriteRawArray("hit-records", Records);

                writer.WriteEndObject();
            }

            // Read only after the using block, because disposing the writer flushes it and closes
            // any object left open.
            json = stringWriter.ToString();

            return json;
        }
    }
}
