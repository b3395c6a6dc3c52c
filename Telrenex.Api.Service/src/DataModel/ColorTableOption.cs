/*
 * Render option carrying a color table as a flat array of doubles, written by hand as an object
 * with the single key "color-table".
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class ColorTableOption : RenderOption
    {
        private const string ColorTableKey = "color-table";

        [JsonProperty(PropertyName = ColorTableKey)]
        public double[] ColorTable { get; set; }

        public override string ToJson()
        {
            var stringWriter = new StringWriter();

            using (JsonTextWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                jsonWriter.WriteStartObject();
                // Uses the helper's static form; the key constant is shared with the attribute
                // above so both serializations agree on the name.
                FastSerializationHelper.WriteValueArray(jsonWriter, ColorTableKey, ColorTable);
                jsonWriter.WriteEndObject();
            }

            return stringWriter.ToString();
        }
    }
}
