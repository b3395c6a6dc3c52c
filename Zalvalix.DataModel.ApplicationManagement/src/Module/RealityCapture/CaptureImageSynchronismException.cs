/*
 * Signals that images are out of sync. Both the allowed and the actual difference go into the
 * message, but only the actual one is kept, in Difference. Example: (50, 120) gives Difference
 * 120.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CaptureImageSynchronismException : Exception
    {
        private readonly long _actualDifference;

        public CaptureImageSynchronismException(long expectedDifference, long actualDifference)
            : base(string.Format("Images are not in sync max diff={0} actual diff ={1}", expectedDifference, actualDifference))
        {
            _actualDifference = actualDifference;
        }

        public long Difference
        {
            get { return _actualDifference; }
        }
    }
}
