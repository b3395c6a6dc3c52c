/*
 * Writes framework log messages for one named logger to the Android log and also to a file, with
 * timestamp and severity. The file path is requested again on every write. Each method first
 * compares the configured minimum level with its own level, except Fatal, which is never filtered.
 * File appends from every instance go through one static lock, which LoggerProvider also takes
 * while reading the file.
 */
using System;
using System.IO;
using Android.Util;
using Zalvatia.Framework.Logging;

namespace Zalvatia.Framework.Droid.Wrappers
{
    class LoggerWrapper : ILogger
    {
        /// <summary>
        /// Timestamp, severity, logger name and message, one line per entry.
        /// </summary>
        private const string Format = "{0} {1} {2} - {3}\n";

        /// <summary>
        /// Static, so it covers all instances as well as the reader in LoggerProvider.
        /// </summary>
        internal static readonly object WriteLock = new object();
        private readonly String _name;
        /// <summary>
        /// Called on every append so the target file can change, for example when the day changes.
        /// </summary>
        private readonly Func<string> _logFilePathFunction;
        private readonly LogLevel _logLevel;

        public LoggerWrapper(String name, Func<string> logFilePathFunction, LogLevel logLevel)
        {
            _name = name;
            _logFilePathFunction = logFilePathFunction;
            _logLevel = logLevel;
        }

        /// <summary>
        /// Fatal is written with the ERROR label in the file and is never suppressed by the level
        /// setting.
        /// </summary>
        public void Fatal(object message)
        {
            Log.Error(_name, message.ToString());
            AppendToFile("ERROR", message.ToString());
        }

        /// <summary>
        /// Message and exception are written as separate entries, each with its own timestamp.
        /// </summary>
        public void Fatal(object message, Exception exception)
        {
            Log.Error(_name, message.ToString());
            Log.Error(_name, exception.ToString());
            AppendToFile("ERROR", message.ToString());
            AppendToFile("ERROR", exception.ToString());
        }

        public void Error(object message)
        {
            // Passes when the configured level is Error or any level ordered before it in the
            // LogLevel enum; Warn and Info use the same rule.
            if (_logLevel <= LogLevel.Error)
            {
                Log.Error(_name, message.ToString());
                AppendToFile("ERROR", message.ToString());
            }
        }

        public void Error(object message, Exception exception)
        {
            if (_logLevel <= LogLevel.Error)
            {
                Log.Error(_name, message.ToString());
                Log.Error(_name, exception.ToString());
                AppendToFile("ERROR", message.ToString());
                AppendToFile("ERROR", exception.ToString());
            }
        }

        public void Warn(object message)
        {
            if (_logLevel <= LogLevel.Warn)
            {
                Log.Warn(_name, message.ToString());
                AppendToFile("WARN", message.ToString());
            }
        }

        public void Warn(object message, Exception exception)
        {
            if (_logLevel <= LogLevel.Warn)
            {
                Log.Warn(_name, message.ToString());
                Log.Warn(_name, exception.ToString());
                AppendToFile("WARN", message.ToString());
                AppendToFile("WARN", exception.ToString());
            }
        }

        public void Info(object message)
        {
            if (_logLevel <= LogLevel.Info)
            {
                Log.Info(_name, message.ToString());
                AppendToFile("INFO", message.ToString());
            }
        }

        public void Info(object message, Exception exception)
        {
            if (_logLevel <= LogLevel.Info)
            {
                Log.Info(_name, message.ToString());
                Log.Info(_name, exception.ToString());
                AppendToFile("INFO", message.ToString());
                AppendToFile("INFO", exception.ToString());
            }
        }

        public void Debug(object message)
        {
            // Debug output needs the level to be exactly Debug, not merely at or below it.
            if (_logLevel == LogLevel.Debug)
            {
                Log.Debug(_name, message.ToString());
                AppendToFile("DEBUG", message.ToString());
            }
        }

        public void Debug(object message, Exception exception)
        {
            if (_logLevel == LogLevel.Debug)
            {
                Log.Info(_name, message.ToString());
                Log.Info(_name, exception.ToString());
                AppendToFile("DEBUG", message.ToString());
                AppendToFile("DEBUG", exception.ToString());
            }
        }

        /// <summary>
        /// Stamps the entry with the local time in round-trip "o" format. A failed write is
        /// reported to the Android log and not rethrown to the caller.
        /// </summary>
        private void AppendToFile(string severity, string message)
        {
            string fileName = _logFilePathFunction();
            try
            {
                lock (WriteLock)
                {
                    File.AppendAllText(fileName, string.Format(Format, DateTime.Now.ToString("o"), severity, _name, message));
                }
            }
            catch (Exception e)
            {
                Log.Info(_name, string.Format("Failed to log to file {0}!", fileName)); 
                Log.Info(_name, e.ToString());
            }
        }
    }
}
