/*
 * Wraps a ClearAllDynamicFeatures payload under the key "clearAllDynamicFeatures", splicing the
 * payload's ToJson text in without parsing it.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdClearAllDynamicFeatures : QueryBase
    {
        [JsonProperty(PropertyName = "clearAllDynamicFeatures")]
        public ClearAllDynamicFeatures ClearAllDynamicFeatures { get; set; }

        /// <summary>
        /// Must stay equal to the JsonProperty name above, which repeats the literal; if the two
        /// differ, ToJson and Json.NET's attribute-driven serialization emit different keys.
        /// </summary>
        private const string ClearCommandName = "clearAllDynamicFeatures";

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName(ClearCommandName);
            jw.WriteRawValue(ClearAllDynamicFeatures.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
