using System.IO;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Query;
using Newtonsoft.Json;

///GENERATED - DO NOT EDIT 
namespace Telrenex.Api.Service.DataModel.Camera
{
    public class SetPosition : Execute
    {
        [JsonProperty(PropertyName = "setPosition")]
        public MapPosition Position { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var jsonWriter = new JsonTextWriter(sb);
            jsonWriter.WriteStartObject();
            FastSerializationHelper.WritePropertyWithRawValue(jsonWriter, "setPosition", Position.ToJson());
            jsonWriter.WriteEndObject();
            return sb.ToString();
        }
    }
}
