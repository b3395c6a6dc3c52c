/*
 * Execute payload that nests a default-style setting under "configure", embedding that object's
 * own JSON unchanged.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class FeatureConfigure : Execute
    {
        [JsonProperty(PropertyName = "configure")]
        public SetDefaultStyle Configure { get; set; }

        public override string ToJson()
        {
            var stringWriter = new StringWriter();

            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                jsonWriter.WriteStartObject();
                // Configure must be non-null here, or the call throws NullReferenceException.
                jsonWriter.WritePropertyWithRawValue("configure", Configure.ToJson());
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
