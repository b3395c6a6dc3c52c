/*
 * Render option holding one flag under the key "color-transform", written as a one-property
 * object. Its shape matches the forward variant; only the key differs, and it comes from the
 * constant the attribute also uses.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class ColorTransformOption : RenderOption
    {
        private const string ColorTransformKey = "color-transform";

        [JsonProperty(PropertyName = ColorTransformKey)]
        public bool ColorTransform { get; set; }

        public override string ToJson()
        {
            var stringWriter = new StringWriter();

            using (JsonTextWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                jsonWriter.WriteStartObject();
                FastSerializationHelper.WritePropertyWithValue(jsonWriter, ColorTransformKey, ColorTransform);
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
