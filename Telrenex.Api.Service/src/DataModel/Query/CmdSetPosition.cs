/*
 * Command wrapping a Position under the single key "setPosition"; its ToJson text is inserted raw,
 * so Position must be set before serializing.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetPosition : QueryBase
    {
        [JsonProperty(PropertyName = "setPosition")]
        public Position Position { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("setPosition");
            writer.WriteRawValue(Position.ToJson());
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
