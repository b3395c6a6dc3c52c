/*
 * Request body with an integer screen coordinate and an asynchronous flag, written by hand as a
 * JSON object with the keys x, y and asynchronous in that order.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class GetPositionForScreenCoordinate : IFastJsonObject
    {
        /// <summary>
        /// Integer coordinates, so a fractional screen position needs an explicit conversion before
        /// it is stored here.
        /// </summary>
        [JsonProperty("x")]
        public int X { get; set; }

        [JsonProperty("y")]
        public int Y { get; set; }

        [JsonProperty("asynchronous")]
        public bool Asynchronous { get; set; }

        public string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);

            writer.WriteStartObject();
            writer.WritePropertyName("x");
            writer.WriteValue(X);
            writer.WritePropertyName("y");
            writer.WriteValue(Y);
            writer.WritePropertyName("asynchronous");
            writer.WriteValue(Asynchronous);
            writer.WriteEndObject();

            return sb.ToString();
        }
    }
}
