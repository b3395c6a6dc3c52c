/*
 * Maps width, height, format, encoding and data to their JSON keys through JsonProperty attributes
 * alone; with no ToJson method, its JSON form comes from Json.NET's attribute-driven serializer.
 */
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class ScreenshotOptions
    {
        [JsonProperty(PropertyName = "width")]
        public int Width { get; set; }

        [JsonProperty(PropertyName = "height")]
        public int Height { get; set; }

        [JsonProperty(PropertyName = "format")]
        public string Format { get; set; }

        [JsonProperty(PropertyName = "encoding")]
        public string Encoding { get; set; }

        [JsonProperty(PropertyName = "data")]
        public string Data { get; set; }
    }
}
