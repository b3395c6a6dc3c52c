/*
 * Render option holding one flag, serialized as an object with the single boolean key
 * "color-transform-forward". The key lives in a constant shared by the attribute and ToJson, so
 * reflection-based and hand-written JSON use the same name.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class ColorTransformForwardOption : RenderOption
    {
        private const string ColorTransformForwardKey = "color-transform-forward";

        [JsonProperty(PropertyName = ColorTransformForwardKey)]
        public bool ColorTransformForward { get; set; }

        public override string ToJson()
        {
            var stringWriter = new StringWriter();

            using (JsonTextWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                jsonWriter.WriteStartObject();
                FastSerializationHelper.WritePropertyWithValue(jsonWriter, ColorTransformForwardKey, ColorTransformForward);
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
