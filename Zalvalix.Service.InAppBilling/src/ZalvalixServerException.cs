using System;
using System.Net.Http;

namespace Zalvalix.Service.InAppBilling
{
    public class ZalvalixServerException : Exception
    {
        public string ZalvalixServerMessage { get; set; }

        /// <summary>
        /// No message reaches the base Exception, so Exception.Message keeps its default text; read
        /// ZalvalixServerMessage instead.
        /// </summary>
        public ZalvalixServerException(string message)
        {
            ZalvalixServerMessage = message;
        }
    }
}
