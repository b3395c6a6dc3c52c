/*
 * Request body that names a layer by integer id, written as a JSON object with one "id" key; it is
 * a plain IFastJsonObject, not a QueryBase command.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class DestroyLayer : IFastJsonObject
    {
        [JsonProperty(PropertyName = "id")] public int Id { get; set; }

        public string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            writer.WriteValue(Id);
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
