using System;

namespace Zalvalix.Service.P2P.Utils.Exceptions
{
    /// <summary>
    /// Exception when no Point got selected to be the target
    /// </summary>
    public class NoPointSelectedException : Exception
    {
        /// <summary>
        /// Raised when no point has been selected as the target.
        /// </summary>
        public NoPointSelectedException()
        {
        }
    }
}
