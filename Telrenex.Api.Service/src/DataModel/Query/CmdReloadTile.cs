/*
 * Builds {"reloadTiles":value} from an untyped Object; WriteValue writes null as JSON null and
 * throws for values Json.NET cannot write as a primitive.
 */
using System;
using Newtonsoft.Json;
using System.IO;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdReloadTile : QueryBase
    {
        [JsonProperty(PropertyName = "reloadTiles")]
        public object Object { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("reloadTiles");
            jw.WriteValue(Object);
            jw.WriteEndObject();
            return sw.ToString();
        }

    }
}
