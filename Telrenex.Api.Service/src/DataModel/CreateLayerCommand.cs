/*
 * Wraps one layer in a JSON object under the single property "createLayer", using the attribute
 * for Json.NET and a hand-written ToJson for the fast path.
 */
using System.IO;
using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

namespace Telrenex.Api.Service.DataModel
{
    public class CreateLayerCommand : IFastJsonObject
    {
        private Layer _layer;

        [JsonProperty(PropertyName = "createLayer")]
        public Layer Layer { get { return _layer; } set { _layer = value; } }

        public CreateLayerCommand(Layer layer)
        {
            _layer = layer;
        }

        public string ToJson()
        {
            var stringWriter = new StringWriter();
            var json = new JsonTextWriter(stringWriter);

            json.WriteStartObject();

            // The layer serializes itself, and that text becomes the property's raw value; a null
            // layer throws here.
            FastSerializationHelper.WritePropertyWithRawValue(json, "createLayer", _layer.ToJson());

            json.WriteEndObject();

            return stringWriter.ToString();
        }
    }
}
