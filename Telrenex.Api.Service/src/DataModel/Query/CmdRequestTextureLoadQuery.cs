/*
 * Wraps a TextureLoad under "requestTextureLoad"; the TextureLoad writes its name and source-id,
 * which are spliced in raw, so the key names inside come only from TextureLoad.ToJson.
 */
using System.IO;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel.Query
{
    public class CmdRequestTextureLoadQuery : QueryBase
    {
        [JsonProperty(PropertyName = "requestTextureLoad")]
        public TextureLoad Texture { get; set; }

        public override string ToJson()
        {
            var sw = new StringWriter();
            JsonTextWriter jw = new JsonTextWriter(sw);
            jw.WriteStartObject();
            jw.WritePropertyName("requestTextureLoad");
            jw.WriteRawValue(Texture.ToJson());
            jw.WriteEndObject();
            return sw.ToString();
        }
    }
}
