/*
 * Wraps any Configure under "configure" and overrides Execute's ToJson; the virtual
 * Configure.ToJson call dispatches to the subclass, so a SetClearColorConfigure, for example,
 * contributes its own inner configure object.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public class SetConfiguration : Execute
    {
        [JsonProperty(PropertyName = "configure")]
        public Configure Configure { get; set; }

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
