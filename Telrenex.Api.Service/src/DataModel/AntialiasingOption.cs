/*
 * Render option that switches anti-aliasing on or off, written by hand as a single-property JSON
 * object such as {"anti-aliasing":true}.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class AntialiasingOption : RenderOption
    {
        /// <summary>
        /// ToJson writes this same key by hand, so renaming one without the other makes
        /// hand-written and JsonConvert output disagree.
        /// </summary>
        [JsonProperty(PropertyName = "anti-aliasing")]
        public bool Enabled { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            var jsonTextWriter = new JsonTextWriter(sw);
            jsonTextWriter.WriteStartObject();

            jsonTextWriter.WritePropertyWithValue("anti-aliasing", Enabled);

            jsonTextWriter.WriteEndObject();
            return sw.ToString();
        }
    }
}
