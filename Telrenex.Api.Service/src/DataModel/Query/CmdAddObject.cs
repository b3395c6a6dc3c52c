/*
 * Wraps one FeatureObject in an object keyed "addObject", splicing the feature's own ToJson text
 * in as the value.
 */
using System.IO;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdAddObject : QueryBase
    {
        [JsonProperty(PropertyName = "addObject")]
        public FeatureObject FeatureObject { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("addObject");
            // WriteRawValue inserts the text without parsing it, so it must already be valid JSON;
            // a null FeatureObject throws here.
            jw.WriteRawValue(FeatureObject.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }


    }
}
