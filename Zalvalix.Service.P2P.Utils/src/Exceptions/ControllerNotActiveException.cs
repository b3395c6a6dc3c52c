using System;

namespace Zalvalix.Service.P2P.Utils.Exceptions
{
    /// <summary>
    /// Exception indicates that Controller is not active.
    /// </summary>
    public class ControllerNotActiveException : Exception
    {
        /// <summary>
        /// Raised when a measuring step needs an active controller and none is active.
        /// </summary>
        public ControllerNotActiveException()
        {
        }
    }
}
