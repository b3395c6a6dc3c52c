/*
 * Maps the "screenshotAvailable" field of a reply to a ScreenshotAvailable, using Json.NET
 * attributes alone.
 */
using Newtonsoft.Json;
using Telrenex.Api.Service.DataModel.Query;

namespace Telrenex.Api.Service.DataModel
{
    public class ScreenshotResponse
    {
        [JsonProperty(PropertyName = "screenshotAvailable")]
        public ScreenshotAvailable ScreenshotAvailable{ get; set; }

    }
}
