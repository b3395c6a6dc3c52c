/*
 * Query wrapper whose JSON is a single "getDisplayBoundingBox" key holding the box object.
 */
using System.IO;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class GetDisplayBoundingBox : Query.QueryBase
    {
        [JsonProperty(PropertyName = "getDisplayBoundingBox")]
        public DisplayBoundingBox DisplayBoundingBox { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("getDisplayBoundingBox");
            // A set box is inserted from its own ToJson text; with no box the key still appears,
            // holding a JSON null.
            if (DisplayBoundingBox != null)
            {
                writer.WriteRawValue(DisplayBoundingBox.ToJson());
            }
            else
            {
                writer.WriteValue(DisplayBoundingBox);
            }
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
