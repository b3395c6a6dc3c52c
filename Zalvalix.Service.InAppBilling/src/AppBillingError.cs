/*
 * Holds a billing failure as an AppBillingExceptionEnum kind plus an optional message and inner
 * exception, all read-only after construction.
 */
using System;

namespace Zalvalix.Service.InAppBilling
{
    public class AppBillingError
    {
        private readonly AppBillingExceptionEnum _exceptionType;
        private readonly string _message;
        private readonly Exception _inner;

        public AppBillingExceptionEnum ExceptionType => _exceptionType;
        public string Message => _message;
        public Exception Inner => _inner;

        public AppBillingError(AppBillingExceptionEnum exceptionType)
        {
            _exceptionType = exceptionType;
        }
        /// <summary>
        /// Constructors chain upward, each adding one field; anything not passed, such as Message
        /// or Inner, stays null.
        /// </summary>
        public AppBillingError(AppBillingExceptionEnum exceptionType, string message) : this(exceptionType)
        {
            _message = message;
        }

        public AppBillingError(AppBillingExceptionEnum exceptionType, string message, Exception inner) : this(exceptionType, message)
        {
            _inner = inner;
        }
    }
}
