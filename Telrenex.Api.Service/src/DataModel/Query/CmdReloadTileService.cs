/*
 * Sends ReloadTileService entries, each serialized as {"id":...}, as an array under
 * "reloadTileServices", written through WriteRawArray inside a single enclosing object.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdReloadTileService : QueryBase
    {
        [JsonProperty(PropertyName = "reloadTileServices")]
        public ReloadTileService[] ReloadTileServices { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WriteRawArray("reloadTileServices", ReloadTileServices);
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
