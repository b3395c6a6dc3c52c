using System;

namespace Zalvalix.Service.P2P.Utils.Exceptions
{
    /// <summary>
    /// Exception indicates that a Point has already got measured before.
    /// </summary>
    public class PointAlreadyMeasuredException : Exception
    {
        /// <summary>
        /// Raised when a point that has already been measured is measured again.
        /// </summary>
        public PointAlreadyMeasuredException()
        {
        }
    }
}
