using System;

namespace Zalvatia.Framework.Logging
{
    /// <summary>
    /// One named logger; each level takes a message and optionally the exception that caused it.
    /// </summary>
    public interface ILogger
    {
        void Fatal(object message);
        void Fatal(object message, Exception exception);
        void Error(object message);
        void Error(object message, Exception exception);
        void Warn(object message);
        void Warn(object message, Exception exception);
        void Info(object message);
        void Info(object message, Exception exception);
        void Debug(object message);
        void Debug(object message, Exception exception);
    }
}
