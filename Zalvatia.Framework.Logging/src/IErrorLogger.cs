/*
 * Contract for a component that records one exception passed to Log.
 */
using System;

namespace Zalvatia.Framework.Logging
{
    public interface IErrorLogger
    {
        void Log(Exception exception);
    }
}
