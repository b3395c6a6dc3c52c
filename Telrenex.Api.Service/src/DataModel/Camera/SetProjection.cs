using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

///GENERATED - DO NOT EDIT 
namespace Telrenex.Api.Service.DataModel.Camera
{
    public class SetProjection : IFastJsonObject
    {
        [JsonProperty(PropertyName = "projection")]
        public string Projection { get; set; }

        public string ToJson()
        {
            var sb = new StringWriter();
            var jsonWriter = new JsonTextWriter(sb);
            jsonWriter.WriteStartObject();
            jsonWriter.WritePropertyName("projection");
            jsonWriter.WriteValue(Projection);
            
            jsonWriter.WriteEndObject();
            return sb.ToString();
        }
    }
}
