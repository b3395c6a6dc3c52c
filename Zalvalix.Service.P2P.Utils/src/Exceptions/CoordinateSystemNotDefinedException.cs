using System;

namespace Zalvalix.Service.P2P.Utils.Exceptions
{
    /// <summary>
    /// Exception used when the CoordinateSystem is not available
    /// </summary>
    public class CoordinateSystemNotDefinedException : Exception
    {
        /// <summary>
        /// Raised when a step needs a coordinate system that is not available yet.
        /// </summary>
        public CoordinateSystemNotDefinedException()
        {
        }
    }
}
