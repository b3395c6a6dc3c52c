/*
 * Command wrapping a Mesh under the single key "setMesh"; the mesh's own ToJson text is inserted
 * raw, so SetMesh must be set before serializing.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetMesh : QueryBase
    {
        [JsonProperty(PropertyName = "setMesh")]
        public Mesh SetMesh { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("setMesh");
            writer.WriteRawValue(SetMesh.ToJson());
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
