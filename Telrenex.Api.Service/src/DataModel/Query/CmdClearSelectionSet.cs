/*
 * Builds {"clearSelection":value} from an untyped Selection; a null Selection yields
 * {"clearSelection":null}.
 */
using Newtonsoft.Json;
using System.IO;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdClearSelectionSet : QueryBase
    {
        [JsonProperty(PropertyName = "clearSelection")]
        public object Selection { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("clearSelection");
            // WriteValue(object) accepts only null or primitive-like values; given a complex
            // object, Json.NET throws instead of serializing it.
            jw.WriteValue(Selection);
            jw.WriteEndObject();
            return sw.ToString();
        }

    }
}
