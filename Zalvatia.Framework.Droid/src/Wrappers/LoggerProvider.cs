/*
 * Supplies framework loggers that write to the Android log and also append to a per-day text file.
 * The configured path is a format string whose {0} receives the current date, so each write goes
 * to the file for the day it happens on. The loggers share a static write lock with
 * ReadLogFileContent, which returns either the whole file or only its tail.
 */
using System;
using System.IO;
using Android.Content;
using Android.Provider;
using Zalvatia.Framework.Logging;
using Environment = Android.OS.Environment;
using File = Java.IO.File;

namespace Zalvatia.Framework.Droid.Wrappers
{
    public class LoggerProvider : ILoggerProvider
    {
        private readonly LogLevel _logLevel;
        private readonly string _logFilePathFormat;

        /// <summary>
        /// Put in front of every logger name handed out.
        /// </summary>
        private const string LoggerPrefix = "Disto.App:";

        public LoggerProvider(string fullLogFilePath, LogLevel logLevel)
        {
            _logLevel = logLevel;
            _logFilePathFormat = fullLogFilePath;
            CreateLogFilefolder();
        }

        /// <summary>
        /// Creates the log directory if it is missing. Failures are ignored here; later writes
        /// report their own errors to the Android log.
        /// </summary>
        private void CreateLogFilefolder()
        {
            var path = System.IO.Path.GetDirectoryName(_logFilePathFormat);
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

        /// <summary>
        /// Nothing to set up; the loggers work as soon as they are created.
        /// </summary>
        public void Configure()
        {}

        public ILogger GetLogger(string loggerName)
        {
            return new LoggerWrapper(LoggerPrefix + loggerName, GetFullLogFileName, _logLevel);
        }

        public ILogger GetLogger(Type type)
        {
            return GetLogger(type.ToString());
        }

        /// <summary>
        /// Reads today's file under the write lock so no entry is appended halfway through. Files
        /// smaller than maxSize are returned whole, larger ones only as their last maxSize bytes.
        /// </summary>
        public string ReadLogFileContent(int maxSize)
        {
            string fileName = GetFullLogFileName();
            FileInfo info = new FileInfo(fileName);
            lock (LoggerWrapper.WriteLock)
            {
                if (info.Length < maxSize)
                {
                    return System.IO.File.ReadAllText(fileName);
                }
                return ReadFileEnd(fileName, maxSize);
            }
        }

        /// <summary>
        /// Reads the last size bytes by seeking back from the end and decodes them as UTF-8. Any
        /// error is returned as a message string instead of being thrown.
        /// </summary>
        public static string ReadFileEnd(string path, int size)
        {
            try
            {
                var data = new byte[size];
                using (var stream = new FileStream(path, FileMode.Open))
                {
                    stream.Seek(-size, SeekOrigin.End);
                    stream.Read(data, 0, data.Length);
                    return System.Text.Encoding.UTF8.GetString(data);
                }
            }
            catch (Exception ex)
            {
                return string.Format("Failed to retreive log file {0}, error : {1}", path, ex);
            }
        }

        private string GetFullLogFileName()
        {
            DateTime now = DateTime.Now;
            string formattedNow = now.ToString("o");
            
            // The first ten characters of the round-trip "o" format are the yyyy-MM-dd part of the
            // local date, which is put into the path format.
            return string.Format(_logFilePathFormat, formattedNow.Substring(0,10));
        }
    }
}
