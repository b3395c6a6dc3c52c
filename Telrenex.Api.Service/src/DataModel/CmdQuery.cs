/*
 * Envelope that pairs a query with an id and two execution flags and renders them as one JSON
 * object. The query's own ToJson output is embedded raw under "query", followed by the id and then
 * the two flags, in that fixed order.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Query;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class CmdQuery:IFastJsonObject
    {
        [JsonProperty(PropertyName = "query")]
        public QueryBase Query { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "stop-at-first-success")]
        public bool StopAtFirstSuccess { get; set; }

        [JsonProperty(PropertyName = "execute-on-hidden")]
        public bool ExecuteOnHidden { get; set; }

        public string ToJson()
        {
            var stringWriter = new StringWriter();

            using (var jsonWriter = new JsonTextWriter(stringWriter))
            {
                jsonWriter.WriteStartObject();
                // Query must be set before ToJson; a null Query throws NullReferenceException
                // here. Its text goes in unparsed, so it must already be valid JSON.
                jsonWriter.WritePropertyWithRawValue("query", Query.ToJson());
                jsonWriter.WritePropertyWithValue("id", Id);
                jsonWriter.WritePropertyWithValue("stop-at-first-success", StopAtFirstSuccess);
                jsonWriter.WritePropertyWithValue("execute-on-hidden", ExecuteOnHidden);
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }

    }
}
