using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    /// <summary>
    /// Defines the laser distance offset in pixels on the x and y axis of the camera.
    /// a.k.a. P2P-Correction
    /// </summary>
    public class LaserOffset
    {
        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>
        /// Largest per-axis difference. For example, (1,5) against (4,3) gives 3.
        /// </summary>
        public double GetMaxDelta(LaserOffset otherOffset)
        {
            return Math.Max(Math.Abs(X - otherOffset.X), Math.Abs(Y - otherOffset.Y));
        }
    }
}
