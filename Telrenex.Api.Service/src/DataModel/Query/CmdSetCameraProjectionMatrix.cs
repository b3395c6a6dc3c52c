/*
 * Wraps a CameraProjection, held in the property named CameraViewMatrix, under
 * "setCameraProjectionMatrix"; because the value is spliced raw, the projection's ToJson text is
 * copied into the output unchecked.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Camera;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdSetCameraProjectionMatrix : QueryBase, IFastJsonObject
    {
        [JsonProperty(PropertyName = "setCameraProjectionMatrix")]
        public CameraProjection CameraViewMatrix { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("setCameraProjectionMatrix");
            jw.WriteRawValue(CameraViewMatrix.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
