/*
 * Command object that always serializes to the empty object {}: ToJson writes no properties, so
 * every instance produces the same text.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class ClearAllDynamicFeatures : IFastJsonObject
    {
        public string ToJson()
        {
            var sw = new StringWriter();
            var jsonTextWriter = new JsonTextWriter(sw);
            jsonTextWriter.WriteStartObject();

            jsonTextWriter.WriteEndObject();
            return sw.ToString();
        }
    }
}
