/*
 * Command wrapping a RenderOption under the singular key "setRenderOption", unlike the plural key
 * of CmdSetLayerRenderOptions; the option's ToJson text is inserted raw.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Query;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetRenderOptions : QueryBase
    {
        [JsonProperty(PropertyName = "setRenderOption")]
        public RenderOption SetRenderOptions { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("setRenderOption");
            writer.WriteRawValue(SetRenderOptions.ToJson());
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
