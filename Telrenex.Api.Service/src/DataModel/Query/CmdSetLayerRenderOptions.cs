/*
 * Command whose JSON is the single "setRenderOptions" key holding the RenderOption's raw ToJson
 * text, so SetRenderOptions must be set.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetLayerRenderOptions : QueryBase
    {
        /// <summary>
        /// One constant feeds both the attribute and ToJson, so the key is spelled once; it is
        /// plural, unlike CmdSetRenderOptions.
        /// </summary>
        private const string RenderOptionsKey = "setRenderOptions";

        [JsonProperty(PropertyName = RenderOptionsKey)]
        public RenderOption SetRenderOptions { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName(RenderOptionsKey);
            writer.WriteRawValue(SetRenderOptions.ToJson());
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
