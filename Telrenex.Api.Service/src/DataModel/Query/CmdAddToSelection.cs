/*
 * Wraps a SelectionSet under "addToSelection", so the output is
 * {"addToSelection":{"id-sequence":...}} with the SelectionSet's own ToJson text spliced in raw.
 */
using Newtonsoft.Json;
using System.IO;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdAddToSelection : QueryBase
    {
        [JsonProperty(PropertyName = "addToSelection")]
        public SelectionSet SetSelectionSet { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("addToSelection");
            // A null SetSelectionSet throws here, before any string is returned.
            jw.WriteRawValue(SetSelectionSet.ToJson());
            jw.WriteEndObject();
            return sw.ToString();

        }

    }
}
