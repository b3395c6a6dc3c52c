/*
 * Command wrapping a SelectionSet under the single key "setSelectionSet"; the set's own ToJson
 * text is inserted raw, so SetSelectionSet must be set before serializing.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Query;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetSelectionSet : QueryBase
    {
        [JsonProperty(PropertyName = "setSelectionSet")]
        public SelectionSet SetSelectionSet { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("setSelectionSet");
            writer.WriteRawValue(SetSelectionSet.ToJson());
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
