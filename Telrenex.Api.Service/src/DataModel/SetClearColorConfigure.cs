/*
 * A Configure variant whose payload is a ClearColorConfigure written under "configure"; when
 * placed inside SetConfiguration, whose Configure property accepts it, the result nests two
 * "configure" keys.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class SetClearColorConfigure : Configure
    {
        [JsonProperty(PropertyName = "configure")]
        public ClearColorConfigure Configure { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyWithRawValue("configure", Configure.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
