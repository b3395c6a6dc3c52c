/*
 * SetObjectParams sets the contract that each per-object parameter set supplies ToJson; two
 * variants follow, one setting an object's visibility and one its rotation, each keyed by a string
 * id.
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public abstract class SetObjectParams : IFastJsonObject
    {
        public abstract string ToJson();
    }

    public class SetVisibilityObjectParams : SetObjectParams
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "visible")]
        public bool Visible { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("id");
            // A null Id is written as JSON null, so Id "a1" with Visible false gives
            // {"id":"a1","visible":false}, and a null Id gives {"id":null,"visible":false}.
            jw.WriteValue(Id);
            jw.WritePropertyName("visible");
            jw.WriteValue(Visible);
            jw.WriteEndObject();
            return sw.ToString();
        }
    }

    public class SetRotationObjectParameters : SetObjectParams
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "rotation")]
        public double Rotation { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("id");
            jw.WriteValue(Id);
            jw.WritePropertyName("rotation");
            // Json.NET keeps a decimal point on doubles, so a Rotation of 90 is written as 90.0.
            jw.WriteValue(Rotation);
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
