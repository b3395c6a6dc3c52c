/*
 * Data for an available screenshot: an action string, screenshot options and the camera state,
 * mapped only through Newtonsoft.Json attributes.
 */
using Telrenex.Api.Service.DataModel.Camera;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class ScreenshotAvailable
    {
        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }

        [JsonProperty(PropertyName = "options")]
        public ScreenshotOptions Options { get; set; }

        [JsonProperty(PropertyName = "camera")]
        public CameraInfo Camera { get; set; }
    }
}
