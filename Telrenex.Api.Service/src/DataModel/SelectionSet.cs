/*
 * Holds an id string and writes it as {"id-sequence":"..."}, or {"id-sequence":null} when
 * Selection is null; CmdAddToSelection nests this object under "addToSelection".
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class SelectionSet
    {
        [JsonProperty(PropertyName = "id-sequence")]
        public string Selection { get; set; }

        public string ToJson()
        {

            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("id-sequence");
            jw.WriteValue(Selection);
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
