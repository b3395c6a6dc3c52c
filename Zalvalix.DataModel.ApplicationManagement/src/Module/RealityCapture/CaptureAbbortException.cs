/*
 * Exception with a fixed message and no inner exception; RealityCaptureErrorEvent has no case for
 * it, so it reports "error_Unknown".
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class CaptureAbbortException : Exception
    {
        public CaptureAbbortException()
            : base("Capture was abborted")
        {
        }
    }
}
