/*
 * Defines an exception carrying a message and, optionally, the underlying exception that caused
 * it.
 */
using System;

namespace Telrenex.Api.Service
{
    public class TelrenexException : Exception
    {
        public TelrenexException(string message) : base(message) { }
        public TelrenexException(string message, Exception ex) : base(message, ex) { }
    }
}
