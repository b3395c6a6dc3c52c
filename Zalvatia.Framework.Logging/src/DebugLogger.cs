/*
 * Implements ILogger as a sink that discards everything: every Fatal, Error, Warn, Info and Debug
 * overload, with or without an exception, has an empty body and ignores its arguments. LogManager
 * returns one whenever no logger provider has been set.
 */
using System;
using System.Diagnostics;

namespace Zalvatia.Framework.Logging
{
    public class DebugLogger : ILogger
    {
        public void Fatal(object message)
        {
        }

        public void Fatal(object message, Exception exception)
        {
        }

        public void Error(object message)
        {
        }

        public void Error(object message, Exception exception)
        {
        }

        public void Warn(object message)
        {
        }

        public void Warn(object message, Exception exception)
        {
        }

        public void Info(object message)
        {
        }

        public void Info(object message, Exception exception)
        {
        }

        public void Debug(object message)
        {
        }

        public void Debug(object message, Exception exception)
        {
        }
    }
}
