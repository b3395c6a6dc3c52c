/*
 * Keeps a failure from preparing a shot as InnerException under a fixed message.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CapturePrepareShotException : Exception
    {
        public CapturePrepareShotException(Exception ex)
            : base("Failed to prepare shot", ex)
        {
        }
    }
}
