/*
 * Wraps a RemoveObjects payload under "removeObject"; that payload carries its id string under
 * "id-sequence", so the id sits one object deeper in the result.
 */
using System.IO;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdRemoveObject : QueryBase
    {
        [JsonProperty(PropertyName = "removeObject")]
        public RemoveObjects RemoveObjects { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("removeObject");
            jw.WriteRawValue(RemoveObjects.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
