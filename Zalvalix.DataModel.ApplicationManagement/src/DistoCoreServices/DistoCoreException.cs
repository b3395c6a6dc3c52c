/*
 * Wraps an integer status code in an exception, optionally folding it into the message text, and
 * exposes it through a read-only property.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class DistoCoreException : Exception
    {
        private const string MessageFormat = "{0} - Error code {1}";

        private readonly int _distoStatus;

        public DistoCoreException(int errorCode)
        {
            _distoStatus = errorCode;
        }

        /// <summary>
        /// Builds the message from MessageFormat; for example, message "Timeout" with code 5 gives
        /// "Timeout - Error code 5".
        /// </summary>
        public DistoCoreException(int errorCode, string message)
            : base(string.Format(MessageFormat, message, errorCode))
        {
            _distoStatus = errorCode;
        }

        /// <summary>
        /// No code is taken here, so DistoStatus stays at the int default of zero.
        /// </summary>
        public DistoCoreException(string message, Exception innerException) 
            : base(message, innerException) {}

        public int DistoStatus
        {
            get { return _distoStatus; }
        }
    }
}
