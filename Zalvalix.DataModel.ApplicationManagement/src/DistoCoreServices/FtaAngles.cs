/*
 * Settable horizontal and vertical angles, both corrected and raw, with a level status code and a
 * timestamp.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class FtaAngles
    {
        public double Hz { get; set; }

        public double Ve { get; set; }

        public double HzRaw { get; set; }

        public double VeRaw { get; set; }

        public int LevelStatus { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
