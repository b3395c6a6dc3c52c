/*
 * Serializes one layer's hits to JSON, writing the hits array through the WriteRawArray extension
 * and then the layer id as a plain number. BelnodexAction embeds an array of these records in its
 * own output.
 */
namespace Telrenex.Api.Service.DataModel
{
    using System.IO;
    using Zalvalix.Utilities.Geometry;
    using Newtonsoft.Json;

    /// <summary>
    /// Defines the <see cref="HitRecord" />.
    /// </summary>
    public class HitRecord : IFastJsonObject
    {
        /// <summary>
        /// Gets or sets the Hits.
        /// </summary>
        [JsonProperty(PropertyName = "hits")]
        public Hit[] Hits { get; set; }

        /// <summary>
        /// Gets or sets the LayerId.
        /// </summary>
        [JsonProperty(PropertyName = "layer-id")]
        public int LayerId { get; set; }

        public string ToJson()
        {
            string json;
            var stringWriter = new StringWriter();

            using (var writer = new JsonTextWriter(stringWriter))
            {
                writer.WriteStartObject();

                writer.WriteRawArray("hits", Hits);

                // Written after hits, so a record with LayerId 7 ends its object with
                // "layer-id":7.
                writer.WritePropertyName("layer-id");
                writer.WriteValue(LayerId);

                writer.WriteEndObject();
            }

            json = stringWriter.ToString();

            return json;
        }
    }
}
