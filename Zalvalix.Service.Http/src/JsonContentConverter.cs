/*
 * Turns objects into JSON request bodies, and JSON reply bodies back into objects, with Json.NET.
 * Outgoing property names get a lowercase first letter and incoming names an uppercase one. This
 * is done by two small contract resolvers held in separate settings. Serialized bodies are UTF-8
 * StringContent labelled application/json.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Zalvalix.Service.Http
{
    public class JsonContentConverter : IHttpContentConverter
    {
        private const string MEDIA_TYPE = "application/json";
        
        private readonly JsonSerializerSettings _deserializeSettings;
        private readonly JsonSerializerSettings _serializeSettings;
        
        public JsonContentConverter()
        {
            _deserializeSettings = new JsonSerializerSettings();
            _deserializeSettings.Formatting = Formatting.Indented;
            _deserializeSettings.ContractResolver = new UppercaseMappingResolver();

            _serializeSettings = new JsonSerializerSettings();
            _serializeSettings.Formatting = Formatting.Indented;
            // A property UserName is written as userName in outgoing JSON.
            _serializeSettings.ContractResolver = new LowercaseMappingResolver();
        }

        public T DeserializeAsync<T>(string contentAsJson)
        {
            var contentAsObject = JsonConvert.DeserializeObject<T>(contentAsJson, _deserializeSettings);
            return contentAsObject;
        }

        public async Task<T> DeserializeAsync<T>(HttpContent content)
        {
            // The whole body is read into one string before parsing.
            var contentAsJson = await content.ReadAsStringAsync();
            var contentAsObject = JsonConvert.DeserializeObject<T>(contentAsJson, _deserializeSettings);
            return contentAsObject;
        }

        public Task<HttpContent> SerializeAsync<T>(T contentAsObject)
        {
            var contentAsJson = JsonConvert.SerializeObject(contentAsObject, _serializeSettings);
            HttpContent httpContent = new StringContent(contentAsJson, Encoding.UTF8, MEDIA_TYPE);
           
            // The work is done synchronously, and the result is returned as an already completed
            // task.
            return Task.FromResult(httpContent);
        }
    }

    class LowercaseMappingResolver : DefaultContractResolver
    {
        protected override string ResolvePropertyName(string propertyName)
        {
            // Only the first character changes: ID becomes iD, and Name becomes name.
            return char.ToLowerInvariant(propertyName[0]) + propertyName.Substring(1);
        }
    }

    class UppercaseMappingResolver : DefaultContractResolver
    {
        protected override string ResolvePropertyName(string propertyName)
        {
            // Mirrors the lowercase resolver, so name becomes Name.
            return char.ToUpperInvariant(propertyName[0]) + propertyName.Substring(1);
        }
    }
}
