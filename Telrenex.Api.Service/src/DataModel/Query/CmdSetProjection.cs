/*
 * Command wrapping a SetProjection under the single key "setProjection"; its own ToJson text is
 * inserted raw, so SetProjection must be set before serializing.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Camera;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetProjection : QueryBase
    {
        [JsonProperty(PropertyName = "setProjection")]
        public SetProjection SetProjection { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("setProjection");
            writer.WriteRawValue(SetProjection.ToJson());
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
