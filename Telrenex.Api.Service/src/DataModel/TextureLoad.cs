/*
 * Names a texture and an integer source id to load, and writes them as one JSON object under
 * "name" and "source-id"; CmdRequestTextureLoadQuery nests that object under "requestTextureLoad".
 */
using System.IO;
using Newtonsoft.Json;
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service.DataModel
{
    public class TextureLoad : IFastJsonObject
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "source-id")]
        public int SourceId { get; set; }


        public string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyWithValue("name", Name);
            jw.WritePropertyWithValue("source-id", SourceId);
            jw.WriteEndObject();
            return sw.ToString();
        }


    }
}
