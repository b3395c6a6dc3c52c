/*
 * Wraps a ClearColor under "setClearColor" as a QueryBase command and inserts the color's ToJson
 * text unparsed, so its shape depends entirely on ClearColor; a null ClearColor throws.
 */
using System.IO;
using Telrenex.Api.Service.DataModel.Query;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class SetClearColor : QueryBase
    {
        [JsonProperty(PropertyName = "setClearColor")]
        public ClearColor ClearColor { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("setClearColor");
            jw.WriteRawValue(ClearColor.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
