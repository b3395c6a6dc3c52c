/*
 * Carries an id string sent under the key "id-sequence", which ToJson writes into a one-property
 * object; CmdRemoveObject nests that object under "removeObject".
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public class RemoveObjects : IFastJsonObject
    {

        [JsonProperty(PropertyName = "id-sequence")]
        public string Id { get; set; }
        public string ToJson()
        {

            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyWithValue("id-sequence", Id);
            jw.WriteEndObject();
            return sw.ToString();

        }
    }
}
