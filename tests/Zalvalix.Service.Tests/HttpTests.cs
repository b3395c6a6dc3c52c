/*
 * Checks that HttpRequest builds its URI from the base address, path template, path placeholders
 * and query parameters. It also checks that JsonContentConverter writes and reads lower-camel
 * JSON. A capturing executor keeps the outgoing message, so no network call is made, and adding a
 * path parameter with no matching placeholder raises ArgumentException.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Zalvalix.Service.Http;

namespace Zalvalix.Service.Tests
{
    public class HttpTests
    {
        private class Body
        {
            public string UserName { get; set; }
        }

        /// <summary>
        /// The executor stores the message and completes with a null response, so the assertions
        /// read the request instead of a reply.
        /// </summary>
        private class CapturingExecutor : IHttpRequestExecutor
        {
            public HttpRequestMessage Message;

            public Task<HttpResponse<T>> ExecuteAsync<T>(HttpRequestMessage httpRequestMessage)
            {
                Message = httpRequestMessage;
                return Task.FromResult<HttpResponse<T>>(null);
            }

            public void Execute<T>(HttpRequestMessage httpRequestMessage, Action<HttpResponse<T>> callback) { }
        }

        [Fact]
        public async Task RequestFillsPathAndQueryAndWritesLowerCamelJsonThatReadsBack()
        {
            var converter = new JsonContentConverter();
            var executor = new CapturingExecutor();
            await new HttpRequest(executor, converter, "https://host.test/", "api/{id}/items", HttpMethod.Post)
                .AddPathParam("id", "42").AddQueryParam("q", "a b").WithContent(new Body { UserName = "Ann" })
                .ExecuteAsync<Body>();

            // The "{id}" placeholder becomes 42, and the space in the query value is encoded as
            // '+'.
            Assert.Equal("https://host.test/api/42/items?q=a+b", executor.Message.RequestUri.AbsoluteUri);
            var json = await executor.Message.Content.ReadAsStringAsync();
            // The property UserName is written as userName, with a space after the colon.
            Assert.Contains("\"userName\": \"Ann\"", json);
            Assert.Equal("Ann", converter.DeserializeAsync<Body>(json).UserName);
        }

        [Fact]
        public void PathParamWithoutPlaceholderThrows()
        {
            var request = new HttpRequest(new CapturingExecutor(), new JsonContentConverter(), "https://host.test/", "api/items", HttpMethod.Get);
            // The template "api/items" has no {id} placeholder for the value to fill.
            Assert.Throws<ArgumentException>(() => request.AddPathParam("id", "42"));
        }
    }
}
