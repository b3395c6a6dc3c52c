/*
 * Wraps a DestroyLayer payload under "destroyLayer" and inserts the payload's ToJson text raw, so
 * whatever JSON that method returns passes through unchecked, and a null DestroyLayer throws.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdDestroyLayer : QueryBase
    {
        [JsonProperty(PropertyName = "destroyLayer")]
        public DestroyLayer DestroyLayer { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("destroyLayer");
            jw.WriteRawValue(DestroyLayer.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
