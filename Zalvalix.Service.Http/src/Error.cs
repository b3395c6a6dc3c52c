/*
 * Holds a failure's message and HTTP status code, and prints the message after "Error -> ".
 */
using System.Net;

namespace Zalvalix.Service.Http
{
    public class Error
    {
        public string Message { get; set; }
        public HttpStatusCode statusCode { get; set; }
        
        public override string ToString()
        {
            return string.Format("Error -> {0}", Message);
        }
    }
}
