/*
 * Wraps a projection matrix and writes it as a JSON object whose "projection" key holds the array;
 * OrthogonalCameraModel sends it inside CmdSetCameraProjectionMatrix.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class CameraProjection : IFastJsonObject
    {
        [JsonProperty(PropertyName = "projection")]
        public double[] Projection { get; set; }

        public string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            FastSerializationHelper.WriteValueArray(writer, "projection", Projection);
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
