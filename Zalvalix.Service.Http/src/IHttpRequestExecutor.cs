/*
 * Sends a finished HttpRequestMessage and wraps the outcome, either awaited or passed to a
 * callback.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zalvalix.Service.Http
{
    public interface IHttpRequestExecutor
    {
        Task<HttpResponse<T>> ExecuteAsync<T>(HttpRequestMessage httpRequestMessage);
        void Execute<T>(HttpRequestMessage httpRequestMessage, Action<HttpResponse<T>> callback);
    }
}
