/*
 * Wraps one MovePoint under "movePoint" and inserts its ToJson text as an unparsed raw value;
 * CmdMovePoints sends several at once under "movePoints".
 */
using System.IO;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdMovePoint : QueryBase
    {
        [JsonProperty(PropertyName = "movePoint")]
        public MovePoint MovePoint { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("movePoint");
            jw.WriteRawValue(MovePoint.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
