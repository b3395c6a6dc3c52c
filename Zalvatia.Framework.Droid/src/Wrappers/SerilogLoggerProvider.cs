/*
 * Supplies framework loggers backed by a single Serilog file logger that starts a new file each
 * day and keeps a limited number of files. Loggers are cached by name. Configure must be called to
 * build the Serilog logger; it also hands the new instance to every cached wrapper, so wrappers
 * created earlier pick it up. ReadLogFileContent shuts the logger down, reads today's file in full
 * or only its tail, and then configures it again.
 */
using Zalvatia.Framework.Logging;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;
using Serilog.Parsing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ILogger = Zalvatia.Framework.Logging.ILogger;

namespace Zalvatia.Framework.Droid.Wrappers
{
    public class SerilogLoggerProvider : ILoggerProvider
    {
        /// <summary>
        /// Pass as maxSize to ReadLogFileContent to read the whole file whatever its size.
        /// </summary>
        public const int READ_ALL_LINES = -1;

        private readonly string _fullLogFilePath;
        private readonly int _fileCount;
        private readonly LogLevel _logLevel;

        private readonly Dictionary<string, SerilogLoggerWrapper> _loggerStore;
        /// <summary>
        /// Null until Configure runs; replaced by each later Configure.
        /// </summary>
        private Logger _logger;

        public SerilogLoggerProvider(string fullLogFilePath, int fileCount, LogLevel logLevel)
        {
            _fullLogFilePath = fullLogFilePath;
            _fileCount = fileCount;
            _logLevel = logLevel;
            _loggerStore = new Dictionary<string, SerilogLoggerWrapper>();
            CreateLogFilefolder();
        }

        private void CreateLogFilefolder()
        {
            var path = System.IO.Path.GetDirectoryName(_fullLogFilePath);
            try
            {
                if (path != null && !Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Configure()
        {
            // Every event from Debug upward reaches the file, and retainedFileCountLimit keeps at
            // most _fileCount daily files. SourceContext defaults to an empty string for events
            // that do not set it.
            _logger = new LoggerConfiguration()
                .WriteTo.File(_fullLogFilePath, 
                                outputTemplate: "[{Timestamp:yyyy-MM-dd HH:mm:ss.fff} {Level:u3}] {SourceContext} - {Message:lj}{NewLine}{Exception}",
                                fileSizeLimitBytes: 1073741824, //1GB
                                rollingInterval: RollingInterval.Day,
                                retainedFileCountLimit: _fileCount)
                .MinimumLevel.Debug()
                .Enrich.WithProperty("SourceContext", string.Empty)
                .CreateLogger();

            foreach (var logger in _loggerStore.Values)
            {
                logger.SerilogLogger = _logger;
            }
        }

        public ILogger GetLogger(string loggerName)
        {
            // A known name returns the cached wrapper, so repeated requests share one instance. A
            // new wrapper gets the logger that exists now, which is null before Configure.
            if (_loggerStore.ContainsKey(loggerName))
            {
                return _loggerStore[loggerName];
            }
            
            var logger = new SerilogLoggerWrapper(loggerName, _logger, _logLevel);
            _loggerStore.Add(loggerName, logger);
            return logger;
        }

        public ILogger GetLogger(Type type)
        {
            return GetLogger(type.ToString());
        }

        public string ReadLogFileContent(int maxSize)
        {
            lock (SerilogLoggerWrapper.WriteLock)
            {
                // Disposing flushes and closes the file so it can be read whole; the finally block
                // calls Configure to reopen it.
                _logger.Dispose();
                string fileType = System.IO.Path.GetExtension(_fullLogFilePath);
                // Without an extension the daily file name cannot be derived, so the logger is
                // rebuilt and nothing is returned.
                if (string.IsNullOrEmpty(fileType))
                {
                    Configure();
                    return string.Empty;
                }
                
                string dateTime = DateTime.Now.ToString("yyyyMMdd");
                // Puts the date between base name and extension to match the daily file naming, so
                // app.txt becomes app plus yyyyMMdd plus .txt.
                string fileName = _fullLogFilePath.Substring(0, _fullLogFilePath.Length - fileType.Length) + dateTime + fileType;
                
                FileInfo info = new FileInfo(fileName);
                
                try
                {
                    byte[] bytes;
                    // Small files, or a maxSize of READ_ALL_LINES, are read whole. Otherwise only
                    // the last maxSize bytes are read: with maxSize 100 and a 250-byte file,
                    // reading starts at position 150.
                    if (info.Length <= maxSize || maxSize == READ_ALL_LINES)
                    {
                        bytes = new byte[info.Length];
                        using (Stream file = info.Open(FileMode.Open))
                        {
                            file.Read(bytes, 0, (int)info.Length);
                        }
                    }
                    else
                    {
                        var startPosition = info.Length - maxSize;
                        bytes = new byte[maxSize];
                        using (Stream file = info.Open(FileMode.Open))
                        {
                            file.Position = startPosition;
                            file.Read(bytes, 0, maxSize);
                        }
                    }
                    

                    // Bytes are decoded as ASCII, so characters outside that range come back as
                    // question marks.
                    ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                    return asciiEncoding.GetString(bytes);
                }
                catch(Exception)
                {
                    // Any failure, including a missing file for today, yields an empty string.
                    return string.Empty;
                }
                finally
                {
                    // re-init configuration since the shutdown has happened before
                    // no new log would be logged after this shutdown without configuration
                    Configure();
                }
            }
        }
        
    }
}
