/*
 * Wraps a CameraViewMatrix under "setCameraViewMatrix", splicing the matrix object's own ToJson
 * text in raw; a null CameraViewMatrix throws before any string is returned.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Camera;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetCameraViewMatrix : QueryBase
    {
        [JsonProperty(PropertyName = "setCameraViewMatrix")]
        public CameraViewMatrix CameraViewMatrix { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("setCameraViewMatrix");
            jw.WriteRawValue(CameraViewMatrix.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
