/*
 * Wraps a CameraLookAt under "setCameraLookAt" and inserts its ToJson text without parsing it; the
 * JsonProperty attribute and the literal in ToJson must name the same key for both serialization
 * paths to agree.
 */
using System.IO;
using Telrenex.Api.Service.DataModel.Camera;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetCameraLookAt : QueryBase
    {
        [JsonProperty(PropertyName = "setCameraLookAt")]
        public CameraLookAt CameraLookAt { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("setCameraLookAt");
            jw.WriteRawValue(CameraLookAt.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
