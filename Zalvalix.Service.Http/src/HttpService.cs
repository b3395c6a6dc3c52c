/*
 * Creates requests against a base URL and sends them all through one shared HttpClient. Get, Post,
 * Put and Delete go through SendRequest, which hands each new HttpRequest this service as its
 * executor. The request later calls back into ExecuteAsync or Execute with its finished message.
 * Both send through ExecuteHttpRequestAsync, then turn a success status into a typed body and any
 * other status into an Error. Disposing the service disposes the client, so later sends fail.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Zalvalix.Service.Http
{
    public class HttpService: IHttpRequestExecutor, IDisposable
    {
        // Private constants
        private const int TimeoutMillis = 30 * 1000;        //30s request timeout
        /// <summary>
        /// Sent as the Accept header on every request by default.
        /// </summary>
        private const string ApplicationJson = "application/json";

        // Private read only fields
        private readonly IHttpContentConverter _contentConverter;
        /// <summary>
        /// Created once and reused for every request, so its default headers and timeout apply to
        /// all of them.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly string _baseUrl;
        
        public string BaseUrl => _baseUrl;
        public IHttpContentConverter ContentConverter => _contentConverter;

        public HttpService(string baseUrl, IHttpContentConverter contentConverter)
        {
            _baseUrl = baseUrl;
            _contentConverter = contentConverter;
            
            // Passing the readonly field as an out argument is allowed here because this runs
            // inside the constructor.
            Init(out _httpClient);
        }
        
        private void Init(out HttpClient httpClient)
        {
            httpClient = new HttpClient();
            // Clearing first leaves Accept: application/json as the only default header.
            httpClient.DefaultRequestHeaders.Clear();
            // 30 * 1000 = 30000 ms, so the client gives up on a request after 30 seconds.
            httpClient.Timeout = TimeSpan.FromMilliseconds(TimeoutMillis);
            
            // Add HTTP header default content type.
            var mediaTypeWithQualityHeaderValue = new MediaTypeWithQualityHeaderValue(ApplicationJson);
            httpClient.DefaultRequestHeaders.Accept.Add(mediaTypeWithQualityHeaderValue);
        }

        //
        // API METHODS
        //

        public HttpRequest Get(string path, string baseUrl = null)
        {
            return SendRequest(path, HttpMethod.Get, baseUrl);
        }

        public HttpRequest Post(string path, string baseUrl = null)
        {
            return SendRequest(path, HttpMethod.Post, baseUrl);
        }

        public HttpRequest Put(string path, string baseUrl = null)
        {
            return SendRequest(path, HttpMethod.Put, baseUrl);
        }

        public HttpRequest Delete(string path, string baseUrl = null)
        {
            return SendRequest(path, HttpMethod.Delete, baseUrl);
        }
        
        // Lowest level API method.
        public HttpRequest SendRequest(string path, HttpMethod httpMethod, string baseUrl = null)
        {
            // A per-call baseUrl overrides the service's own; null falls back to it.
            if (baseUrl == null)
            {
                baseUrl = _baseUrl;
            }
            return new HttpRequest(this, _contentConverter, baseUrl, path, httpMethod);
        }

        public async Task<HttpResponse<T>> ExecuteAsync<T>(HttpRequestMessage httpRequestMessage)
        {
            using (var httpResponseMessage = await ExecuteHttpRequestAsync(httpRequestMessage))
            {
                // True only for 2xx statuses.
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    var deserialisedBody = await _contentConverter.DeserializeAsync<T>(httpResponseMessage.Content);
                    return new HttpResponse<T>(httpResponseMessage, deserialisedBody);
                }
                
                Error error = new Error();
                // The status is recorded on the error so callers reading only the Error still see
                // it.
                error.statusCode = httpResponseMessage.StatusCode;
                
                // Error bodies are read as a JSON string here, falling back to the raw text, but as
                // an Error object in Execute.
                string deserialisedError;
                // A body of "\"Not found\"" yields Not found; a body like {"code":1} cannot be
                // read as a string, so its raw text becomes the message.
                try
                {
                    deserialisedError = await _contentConverter.DeserializeAsync<string>(httpResponseMessage.Content);
                }
                catch (Exception)
                {
                    deserialisedError = await httpResponseMessage.Content.ReadAsStringAsync();
                }
                error.Message = deserialisedError;
                
                return new HttpResponse<T>(httpResponseMessage, default(T), error);
            }
        }

        public void Execute<T>(HttpRequestMessage httpRequestMessage, Action<HttpResponse<T>> callback)
        {
            Task.Factory.StartNew(() =>
            {
                // Blocks a thread-pool thread on the send; failures are passed to the callback as
                // an error response.
                HttpResponse<T> response;
                try
                {
                    // Result wraps send failures in AggregateException; HttpResponse takes the
                    // inner exception's message.
                    using (var httpResponseMessage = ExecuteHttpRequestAsync(httpRequestMessage).Result)
                    {
                        if (httpResponseMessage.IsSuccessStatusCode)
                        {
                            var deserialisedBody = _contentConverter.DeserializeAsync<T>(httpResponseMessage.Content).Result;
                            response = new HttpResponse<T>(httpResponseMessage, deserialisedBody );
                        }
                        else
                        {
                            // Here a non-success body is read as an Error object; if it cannot be
                            // parsed as one, the exception falls into the catch below.
                            var deserialisedError = _contentConverter.DeserializeAsync<Error>(httpResponseMessage.Content).Result;
                            response = new HttpResponse<T>(httpResponseMessage, default(T), deserialisedError );
                        }
                    }
                }
                catch (Exception ex)
                {
                    response = new HttpResponse<T>(ex);
                }
                callback?.Invoke(response);
            });
        }

        private async Task<HttpResponseMessage> ExecuteHttpRequestAsync(HttpRequestMessage httpRequestMessage)
        {
            // This cancels after the same 30 seconds as the client timeout, and whichever fires
            // first ends the send.
            var timeoutTokenSource = new CancellationTokenSource(TimeoutMillis);
            // ConfigureAwait(false) resumes without returning to the caller's synchronization
            // context.
            var httpResponseMessage = await _httpClient.SendAsync(httpRequestMessage, timeoutTokenSource.Token).ConfigureAwait(false);
            
            return httpResponseMessage;
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }
    }
}
