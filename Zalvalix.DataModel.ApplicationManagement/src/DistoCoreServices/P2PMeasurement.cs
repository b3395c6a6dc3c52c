/*
 * Immutable distance measurement with its angle set and the time it was taken.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class P2PMeasurement
    {
        private readonly double _distance;
        private readonly FtaAngles _angles;
        private readonly DateTime _timestamp;

        public P2PMeasurement(double distance, FtaAngles angles, long timestamp)
        {
            _distance = distance;
            // The angle set is stored by reference, so later changes to the passed FtaAngles show
            // through Angles.
            _angles = angles;
            // The input is read as Unix milliseconds, so 1000 is one second past the epoch.
            // DateTimeOffset.DateTime drops the offset, which gives UTC clock time with Kind
            // Unspecified.
            _timestamp = DateTimeOffset.FromUnixTimeMilliseconds(timestamp).DateTime;
        }

        public double Distance
        {
            get { return _distance; }
        }

        public FtaAngles Angles
        {
            get { return _angles; }
        }

        public DateTime Timestamp
        {
            get { return _timestamp; }
        }
    }
}
