/*
 * Wraps a view matrix and writes it as a JSON object whose "view" key holds the array;
 * OrthogonalCameraModel fills it with a translation-only matrix for CmdSetCameraViewMatrix.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Camera
{
    public class CameraViewMatrix : IFastJsonObject
    {
        [JsonProperty(PropertyName = "view")]
        public double[] View { get; set; }

        public string ToJson()
        {
            var sb = new StringWriter();
            var writer = new JsonTextWriter(sb);
            writer.WriteStartObject();
            FastSerializationHelper.WriteValueArray(writer, "view", View);
            writer.WriteEndObject();
            return sb.ToString();
        }
    }
}
