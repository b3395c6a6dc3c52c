/*
 * Serializes an array of FeatureObjects as {"addObjects":[...]}, writing each feature's own ToJson
 * output into the array as raw text.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdAddObjects : QueryBase
    {
        [JsonProperty(PropertyName = "addObjects")]
        public FeatureObject[] FeatureObjects { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("addObjects");
            jw.WriteStartArray();
            for (var i = 0; i < FeatureObjects.Length; i++)
            {
                // WriteRaw does not change the writer's state, so the writer never adds commas
                // between items by itself; one is written before every item but the first, so two
                // features give [a,b] and an empty array gives [].
                if (i > 0)
                {
                    jw.WriteRaw(",");
                }
                var featureObject = FeatureObjects[i];
                jw.WriteRaw(featureObject.ToJson());
            }

            jw.WriteEndArray();
            jw.WriteEndObject();

            return sw.ToString();
            
        }
    }
}
