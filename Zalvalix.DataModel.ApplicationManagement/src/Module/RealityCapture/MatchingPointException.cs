/*
 * Exception that carries only a message supplied by the caller, with no inner exception.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture
{
    public class MatchingPointException : Exception
    {
        public MatchingPointException(string messsage)
            : base(messsage)
        {
        }
    }
}
