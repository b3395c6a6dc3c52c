/*
 * Backend that LogManager configures once, then asks for loggers and log file text.
 */
using System;

namespace Zalvatia.Framework.Logging
{
    public interface ILoggerProvider
    {
        void Configure();
        ILogger GetLogger(string loggerName);
        ILogger GetLogger(Type type);
        string ReadLogFileContent(int maxSize);
    }
}
