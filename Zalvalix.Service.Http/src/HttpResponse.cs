/*
 * Carries the outcome of one call: the reply message, the deserialized body and an error, any of
 * which may be absent. A success is built with a body, a non-success status with an error, and a
 * failure before any reply with only an error. ToString prints the status and then either the body
 * as JSON or the error text.
 */
using System.Net.Http;
using Newtonsoft.Json;

namespace Zalvalix.Service.Http
{
    public class HttpResponse<T>
    {
        private readonly HttpResponseMessage _responseMessage;
        private readonly Error _error;
        private readonly T _body;

        public HttpResponseMessage ResponseMessage => _responseMessage;
        public Error Error => _error;
        public T Body => _body;

        public HttpResponse(HttpResponseMessage responseMessage, T body)
        {
            _responseMessage = responseMessage;
            _body = body;
        }
        
        public HttpResponse(HttpResponseMessage responseMessage, T body, Error error) : this(responseMessage, body)
        {
            _error = error;
        }

        /// <summary>
        /// A request that failed before any reply: no message, and the failure's own message as the
        /// error.
        /// </summary>
        public HttpResponse(System.Exception failure) : this(null, default(T), new Error { Message = (failure.InnerException ?? failure).Message })
        {
        }
        
        private string ContentAsString()
        {
            // Uses Json.NET's default settings, not the converter's, so property names appear as
            // declared.
            return JsonConvert.SerializeObject(_body);
        }

        public override string ToString()
        {
            string contentAsString = null;
            // The body is printed only for 2xx statuses; otherwise the error's text, or nothing
            // when there is none.
            if (_responseMessage.IsSuccessStatusCode)
            {
                contentAsString = ContentAsString();
            }
            else
            {
                if (_error != null)
                {
                    contentAsString = _error.ToString();
                }
            }
            
            return string.Format("->Response: {0}-{1} \n\t{2}", _responseMessage.StatusCode, (int)_responseMessage.StatusCode, contentAsString);
        }
    }
}
