/*
 * Names one tile service layer to reload and writes it as {"id":...}, with the id taken from
 * TileServiceLayer; CmdReloadTileService puts an array of these under "reloadTileServices".
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public class ReloadTileService : IFastJsonObject
    {
        [JsonProperty(PropertyName = "id")]
        public int TileServiceLayer { get; set; }

        public string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyWithValue("id", TileServiceLayer);
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
