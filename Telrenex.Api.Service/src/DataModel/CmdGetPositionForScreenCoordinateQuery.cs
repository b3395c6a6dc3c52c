/*
 * Wraps a screen-coordinate position request as a query whose JSON form is a single-key object
 * holding the request's own JSON. ToJson splices that inner JSON in unchanged, so the result is
 * only as well-formed as what GetPosition.ToJson returns.
 */
using System.IO;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class CmdGetPositionForScreenCoordinateQuery : QueryBase
    {
        [JsonProperty(PropertyName = "getPositionForScreenCoordinate")]
        public GetPositionForScreenCoordinate GetPosition { get; set; }

        public override string ToJson()
        {
            var stringWriter = new StringWriter();

            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName("getPositionForScreenCoordinate");
                jsonWriter.WriteRawValue(GetPosition.ToJson());
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }

}
