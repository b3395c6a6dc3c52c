/*
 * Builds one HTTP call step by step and sends it through an executor. The constructor joins the
 * base URL and path in a UriBuilder. The fluent methods fill in path placeholders, headers, query
 * pairs and a body object, and each returns the same instance for chaining. Only at execution does
 * ConstructHttpRequest encode the query pairs into the URI and serialize the body into the shared
 * HttpRequestMessage, which the executor then sends. ExecuteAsync awaits the reply, while Execute
 * runs the same steps on a worker task and hands the result to a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Zalvalix.Service.Http
{
    public class HttpRequest : IDisposable
    {
        // Private constants
        private const string PathParamKeyFormat = "%7B{0}%7D";
        
        // Private fields
        private readonly IHttpRequestExecutor _requestExecutor;
        private readonly IHttpContentConverter _contentConverter;
        
        private readonly UriBuilder _uriBuilder;
        /// <summary>
        /// One message collects headers as they are added and receives its URI and body at
        /// execution; HttpClient will not send the same message twice, so each instance can be
        /// executed once.
        /// </summary>
        private readonly HttpRequestMessage _requestMessage;
        /// <summary>
        /// Query pairs stay apart from the URI until execution, when they are encoded together.
        /// </summary>
        private readonly IDictionary<string, string> _queryParams;
        
        /// <summary>
        /// Null means the request is sent without a body.
        /// </summary>
        private object _contentAsObject;

        public HttpRequest(IHttpRequestExecutor requestExecutor, IHttpContentConverter contentConverter, string baseUrl, string path, HttpMethod httpMethod)
        {
            _requestExecutor = requestExecutor;
            _contentConverter = contentConverter;

            _uriBuilder = new UriBuilder(baseUrl);
            _uriBuilder.Path += path;
            _requestMessage = new HttpRequestMessage();
            _requestMessage.Method = httpMethod;
            _queryParams = new Dictionary<string, string>();
        }

        // Fluent API methods.
        
        public HttpRequest AddPathParam(string key, string value)
        {
            // An empty key or value leaves the request unchanged instead of throwing.
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
            {
                // UriBuilder holds its path percent-encoded, so a placeholder {id} is searched for
                // as %7Bid%7D; with path /users/{id} and value 42 the path becomes /users/42, and
                // every occurrence is replaced.
                var paramKey = string.Format(PathParamKeyFormat, key);
                
                var uriPath = _uriBuilder.Path;
                if (uriPath.Contains(paramKey))
                {
                    _uriBuilder.Path = uriPath.Replace(paramKey, value);
                }
                else
                {
                    // A key with no matching placeholder throws, so a misspelt key is reported
                    // rather than ignored.
                    throw new ArgumentException("No {" + key +  "} parameter found in the provided path: " + _uriBuilder.Uri.LocalPath);
                }
            }
            
            return this;
        }
        
        public HttpRequest AddHeader(string key, string value)
        {
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
            {
                // These are request headers, which reject content headers such as Content-Type;
                // that one comes from the serialized body instead.
                _requestMessage.Headers.Add(key, value);
            }
            
            return this;
        }

        public HttpRequest AddQueryParam(string key, string value)
        {
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
            {
                // Dictionary.Add throws on a repeated key, so each key carries one value.
                _queryParams.Add(key, value);
            }
            
            return this;
        }

        public HttpRequest WithContent(object contentAsObject)
        {
            _contentAsObject = contentAsObject;
            
            return this;
        }
        
        public HttpRequest WithContent(params string[] args)
        {
            // With no args the content becomes null and no body is sent.
            Dictionary<string, string> contentAsDictionary = null;
            if (args != null && args.Length > 0)
            {
                contentAsDictionary = new Dictionary<string, string>();
                // Arguments alternate key and value: ("name","a","age","3") becomes {name:a,
                // age:3}; a repeated key throws from Dictionary.Add.
                for (int i = 0; i < args.Length; i += 2)
                {
                    contentAsDictionary.Add(args[i], args[i + 1]);
                }
            }

            _contentAsObject = contentAsDictionary;
            
            return this;
        }
        
        public async Task<HttpResponse<T>> ExecuteAsync<T>()
        {
            // The URI and body are built only here, so all fluent calls must come before
            // execution.
            await ConstructHttpRequest();

            return await _requestExecutor.ExecuteAsync<T>(_requestMessage);
        }

        /// <summary>
        /// Fire-and-forget: failures on the worker task are passed to the callback as an error
        /// response, and the callback runs on a thread-pool thread.
        /// </summary>
        public void Execute<T>(Action<HttpResponse<T>> callback)
        {
            Task.Factory.StartNew(() =>
            {
                // Let's execute the request in new thread.
                HttpResponse<T> response;
                try
                {
                    ConstructHttpRequest().GetAwaiter().GetResult();
                    // Both steps block this worker thread; an exception from .Result arrives
                    // wrapped, and HttpResponse takes the inner exception's message.
                    response = _requestExecutor.ExecuteAsync<T>(_requestMessage).Result;
                }
                catch (Exception ex)
                {
                    response = new HttpResponse<T>(ex);
                }
                
                // With a null callback the response is dropped.
                callback?.Invoke(response);
            });
        }

        /// <summary>
        /// Rebuilds the URI from the builder on each call, so it reflects every path and query call
        /// made so far; a body is attached only when content was given.
        /// </summary>
        private async Task ConstructHttpRequest()
        {
            // Construct URI and Content
            _requestMessage.RequestUri = ConstructHttpRequestMessageUri(_requestMessage, _uriBuilder, _queryParams);

            if (_contentAsObject != null)
            {
                _requestMessage.Content = await _contentConverter.SerializeAsync(_contentAsObject);
            }         
        }

        private Uri ConstructHttpRequestMessageUri(HttpRequestMessage httpRequestMessage, UriBuilder uriBuilder, IEnumerable<KeyValuePair<string, string>> queryParams)
        {
            if (queryParams != null && queryParams.Any())
            {
                // The pairs are form-encoded: {q:"a b", page:"2"} becomes q=a+b&page=2, which
                // replaces any query already on the builder.
                var query = new FormUrlEncodedContent(queryParams);
                var queryStringWithStartQuestionMark = query.ReadAsStringAsync().GetAwaiter().GetResult();
                
                uriBuilder.Query = queryStringWithStartQuestionMark; 
            }
            
            return uriBuilder.Uri;
        }

        // Debug info
        
        private string ParamsToString(IDictionary<string, string> dictionary)
        {
            // Null or empty shows as a tab and {}; otherwise one tab-indented key:value line per
            // pair inside braces.
            if (dictionary == null || dictionary.Count == 0) return "\t{}";
            
            var paramsAsString = new System.Text.StringBuilder();
            paramsAsString.Append("\t{\n");
            foreach (var pair in dictionary)
            {
                paramsAsString.AppendLine(string.Format("\t\t{0}:{1}", pair.Key, pair.Value));
            }
            paramsAsString.Append("\t}");
            
            return paramsAsString.ToString();
        }

        public override string ToString()
        {
            string requestInfoAsString = "{}";
            if (_queryParams != null)
            {
                requestInfoAsString = ParamsToString(_queryParams);
            }else if (_requestMessage != null && _requestMessage.Content != null)
            {
                requestInfoAsString = _requestMessage.Content.ToString();
            }
            
            // Prints the method and full builder URI, with the request details on the following
            // line.
            return string.Format("<-Request: {0} {1}\n{2}", _requestMessage.Method, _uriBuilder.ToString(), requestInfoAsString);
        }

        public void Dispose()
        {
            // Disposing the message also disposes any body content set on it.
            _requestMessage.Dispose();
        }
    }
}
