/*
 * Render option carrying the number of anti-aliasing samples; ToJson writes it as one property, so
 * Quality 4 gives an object with "anti-aliasing-quality" set to 4.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class AntialiasingQuality : RenderOption
    {
        /// <summary>
        /// Shared by the attribute and ToJson so the key cannot drift between the JsonConvert path
        /// and the hand-written path.
        /// </summary>
        private const string PropertyName = "anti-aliasing-quality";

        /// <summary>
        /// Number of samples used for anti-aliasing
        /// </summary>
        [JsonProperty(PropertyName = PropertyName)]
        public int Quality { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            var jsonTextWriter = new JsonTextWriter(sw);
            jsonTextWriter.WriteStartObject();

            jsonTextWriter.WritePropertyWithValue(PropertyName, Quality);

            jsonTextWriter.WriteEndObject();
            return sw.ToString();
        }
    }
}
