/*
 * Requests a screenshot by wrapping a Screenshot under "getScreenshot"; the Screenshot writes
 * width, height, x and y, and these end up nested one level inside this object.
 */
using Newtonsoft.Json;
using System.IO;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdGetScreenShot : QueryBase
    {
        [JsonProperty(PropertyName = "getScreenshot")]
        public Screenshot Screenshot { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("getScreenshot");
            jw.WriteRawValue(Screenshot.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
