using System.IO;
using Telrenex.Api.Service.DataModel.Query;
using Newtonsoft.Json;

///GENERATED - DO NOT EDIT 
namespace Telrenex.Api.Service.DataModel.Camera
{
    public class SetDisplayBoundingBox : QueryBase
    {
        [JsonProperty(PropertyName = "setDisplayBoundingBox")]
        public DisplayBoundingBox DisplayBoundingBox { get; set; }

        public override string ToJson()
        {
            var sb = new StringWriter();
            var jsonWriter = new JsonTextWriter(sb);
            jsonWriter.WriteStartObject();
            jsonWriter.WritePropertyName("setDisplayBoundingBox");
            jsonWriter.WriteRawValue(DisplayBoundingBox.ToJson());
            
            jsonWriter.WriteEndObject();
            return sb.ToString();
        }
    }
}
