/*
 * Adapts the Microsoft.Extensions.Logging ILogger interface onto the framework logger that
 * LogManager returns for a given type. Components that log through the Microsoft abstraction
 * therefore end up in the framework's log output. Each entry is formatted with the caller's
 * formatter and routed by level to the matching framework method, with or without the exception.
 */
using System;
using Zalvatia.Framework.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Zalvatia.Framework.Droid.Wrappers
{
    public class ExportLoggerWrapper : ILogger
    {
        private readonly Logging.ILogger _zalvatiaLogger;

        public ExportLoggerWrapper(Type type)
        {
            // wrapper for old logger
            _zalvatiaLogger = LogManager.GetLogger(type);
        }

        /// <summary>
        /// The formatter turns state and exception into the final text. The exception is then
        /// forwarded separately only when one is present, which selects the matching private
        /// overload.
        /// </summary>
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            var message = formatter(state, exception);
            if (exception != null)
            {
                Log(logLevel, message, exception);
            }
            else
            {
                Log(logLevel, message);
            }
        }

        /// <summary>
        /// Reports every level as enabled, so any filtering by level is left to the wrapped
        /// framework logger.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel)
        {
            return true;
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            // Scopes are not supported; the no-op scope from NullLogger is returned so using
            // blocks still have something to dispose.
            return NullLogger.Instance.BeginScope(state);
        }

        private void Log(LogLevel logLevel, string message, Exception ex)
        {
            switch (logLevel)
            {
                case LogLevel.Warning:
                    _zalvatiaLogger.Warn(message, ex);
                    break;
                case LogLevel.Information:
                    _zalvatiaLogger.Info(message, ex);
                    break;
                case LogLevel.Critical:
                    _zalvatiaLogger.Fatal(message, ex);
                    break;
                case LogLevel.Debug:
                    _zalvatiaLogger.Debug(message, ex);
                    break;
                case LogLevel.Error:
                    _zalvatiaLogger.Error(message, ex);
                    break;
                // Trace, None and any other level not listed above are written as Info.
                default:
                    _zalvatiaLogger.Info(message, ex);
                    break;
            }
        }

        private void Log(LogLevel logLevel, string message)
        {
            switch (logLevel)
            {
                case LogLevel.Warning:
                    _zalvatiaLogger.Warn(message);
                    break;
                case LogLevel.Information:
                    _zalvatiaLogger.Info(message);
                    break;
                case LogLevel.Critical:
                    _zalvatiaLogger.Fatal(message);
                    break;
                case LogLevel.Debug:
                    _zalvatiaLogger.Debug(message);
                    break;
                case LogLevel.Error:
                    _zalvatiaLogger.Error(message);
                    break;
                // Same fallback as the exception overload: unlisted levels are written as Info.
                default:
                    _zalvatiaLogger.Info(message);
                    break;
            }
        }
    }
}
