/*
 * Command wrapping object parameters under the single key "setObjectParameters"; the parameters'
 * ToJson text is inserted raw, so SetObjectParameters must be set before serializing.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetObjectParameters : QueryBase
    {
        [JsonProperty(PropertyName = "setObjectParameters")]
        public SetObjectParams SetObjectParameters { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("setObjectParameters");
            writer.WriteRawValue(SetObjectParameters.ToJson());
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
