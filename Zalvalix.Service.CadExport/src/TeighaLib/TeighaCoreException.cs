/*
 * Exception that carries a numeric error code and adds it to the message text.
 */
using System;

namespace Zalvalix.Service.CadExport.TeighaLib
{
    public class TeighaCoreException : Exception
    {
        const string MessageFormat = @"{0} - Error code {1}";
        readonly int _errorCode;

        /// <summary>
        /// For example, error code 5 with message "Load failed" gives the Message "Load failed -
        /// Error code 5".
        /// </summary>
        public TeighaCoreException(int errorCode, string message) : base(string.Format(MessageFormat, message, errorCode))
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// The error code keeps its default value of 0.
        /// </summary>
        public TeighaCoreException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public int ErrroCode { get { return _errorCode; } }
    }
}
