/*
 * Hands out loggers from a static, swappable provider held for the whole process. Each GetLogger
 * call first configures the provider if needed, then delegates to it, or returns a new DebugLogger
 * that drops everything when no provider is set. ReadLogFileContent passes straight through to the
 * provider.
 */
using System;

namespace Zalvatia.Framework.Logging
{
    public class LogManager
    {
        /// <summary>
        /// Set after the first successful Configure; assigning a new LoggerProvider does not clear
        /// it, so a replacement provider is not configured here.
        /// </summary>
        static bool _configured = false;
        static ILoggerProvider _loggerProvider;

        public static ILoggerProvider LoggerProvider
        {
            get
            {
                return _loggerProvider;
            }

            set
            {
                _loggerProvider = value;
            }
        }


        public static ILogger GetLogger(string name)
        {
            Configure();

            if (_loggerProvider == null)
            {
                return new DebugLogger();
            }
            else
            {
                return _loggerProvider.GetLogger(name);
            }
        }

        public static ILogger GetLogger(Type type)
        {
            Configure();

            if (_loggerProvider == null)
            {
                return new DebugLogger();
            }
            else
            {
                return LoggerProvider.GetLogger(type);
            }
        }

        public static string ReadLogFileContent(int maxSize)
        {
            return _loggerProvider.ReadLogFileContent(maxSize);
        }

        /// <summary>
        /// Runs the provider's setup at most once, on the first GetLogger call made while a
        /// provider is set; calls made with no provider leave the flag false.
        /// </summary>
        private static void Configure()
        {
            if (_loggerProvider == null)
                return;

            if (_configured)
                return;

            _loggerProvider.Configure();
            _configured = true;
        }
    }
}
