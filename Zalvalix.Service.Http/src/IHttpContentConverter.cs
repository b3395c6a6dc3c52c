/*
 * Converts between objects and HTTP bodies: parsing a string, reading HttpContent, or producing
 * HttpContent.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Zalvalix.Service.Http
{
    public interface IHttpContentConverter
    {
        T DeserializeAsync<T>(string contentAsJson);
        Task<T> DeserializeAsync<T>(HttpContent content);
        Task<HttpContent> SerializeAsync<T>(T contentAsObject);
    }
}
