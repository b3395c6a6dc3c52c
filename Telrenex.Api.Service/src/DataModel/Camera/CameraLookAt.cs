/*
 * Describes a camera by eye position, up vector and target point, and writes itself to JSON by
 * hand with a JsonTextWriter, using the same three keys the attributes declare.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class CameraLookAt : IFastJsonObject
    {
        [JsonProperty(PropertyName = "position")]
        public World3DPoint Position { get; set; }

        [JsonProperty(PropertyName = "up")]
        public World3DPoint Up { get; set; }

        [JsonProperty(PropertyName = "target")]
        public World3DPoint Target { get; set; }

        /// <summary>
        /// Each point's own ToJson text is inserted as a raw value in the order position, up,
        /// target, so all three points must be set before calling.
        /// </summary>
        public string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("position");
            writer.WriteRawValue(Position.ToJson());
            writer.WritePropertyName("up");
            writer.WriteRawValue(Up.ToJson());
            writer.WritePropertyName("target");
            writer.WriteRawValue(Target.ToJson());
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
