/*
 * Builds {"getSelectionSet":value} from an untyped Selection, following the same pattern as
 * CmdClearSelectionSet.
 */
using Newtonsoft.Json;
using System.IO;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdGetSelectionSet : QueryBase
    {
        [JsonProperty(PropertyName = "getSelectionSet")]
        public object Selection { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("getSelectionSet");
            // Null is written as JSON null; a value that Json.NET cannot write as a primitive
            // makes it throw.
            jw.WriteValue(Selection);
            jw.WriteEndObject();
            return sw.ToString();
        }

    }
}
