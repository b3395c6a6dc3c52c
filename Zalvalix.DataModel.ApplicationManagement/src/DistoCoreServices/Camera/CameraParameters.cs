/*
 * JSON-serializable exposure time and ISO value for one camera, both kept as long with no unit
 * conversion.
 */
using Newtonsoft.Json;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices.Camera
{
    [JsonObject]
    public class CameraParameters
    {
        [JsonProperty]
        public long ExposureTime { get; set; }

        [JsonProperty]
        public long IsoValue { get; set; }
    }
}
