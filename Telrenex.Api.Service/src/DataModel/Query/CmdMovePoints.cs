/*
 * Sends an array of MovePoint entries under "movePoints", passing both the property name and the
 * array to WriteRawArray between the start and end of the object.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdMovePoints : QueryBase
    {
        [JsonProperty(PropertyName = "movePoints")]
        public MovePoint[] MovePoints { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WriteRawArray("movePoints", MovePoints);
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
