/*
 * Exception carrying a server message in a public field; base Exception.Message keeps its default
 * text.
 */
using System;
using System.Net.Http;

namespace Zalvalix.Service.InAppBilling
{
    public class AppleServerException : Exception
    {
        public string AppleServerMessage;
        public AppleServerException(string message)
        {
            AppleServerMessage = message;
        }
    }
}
