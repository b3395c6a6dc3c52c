using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf.Common
{
    /// <summary>
    /// StopWatch  for Action and being write in the ServiceLog.
    /// </summary>
    public class PdfExportTimeLogger
    {
        /// <summary>
        /// Konstante, die angibt, dass dies eine Benchmarkzeit ist.
        /// </summary>
        public const string ExportLoggerConstant= "----ExportPerformanceInfo-----:";

        /// <summary>
        /// Whole seconds are printed without leading zeros, so 0.04 s appears as ".0".
        /// </summary>
        public const string TimeFormat = "###.0";

        /// <summary>
        /// Gesamtzeit.
        /// </summary>
        public static Stopwatch Timer = new Stopwatch();

        /// <summary>
        /// Abschnittszeit.
        /// </summary>
        public static Stopwatch Watch = new Stopwatch();


        /// <summary>
        /// Startet die Stopwatch.
        /// </summary>
        /// <param name="methodName">Methodenname der Stopuhr.</param>
        /// <param name="logger">Logger, falls vorhanden.</param>
        public void InitializeAndStart(string methodName, ILogger logger)
        {
            // Restarting the total timer also starts a new section, so both begin at zero.
            PdfExportTimeLogger.Timer.Restart();
            PdfExportTimeLogger.StartWatch(methodName, logger);
        }

        /// <summary>
        /// Stoppt die Stopwatch.
        /// </summary>
        /// <param name="methodName">Methodenname der Stopuhr.</param>
        /// <param name="logger">Logger, falls vorhanden.</param>
        public void End(string methodName,ILogger logger)
        {
            PdfExportTimeLogger.Timer.Stop();
            PdfExportTimeLogger.StopWatch(methodName, logger);
        }

        /// <summary>
        /// Startet die Stopwatch.
        /// </summary>
        /// <param name="methodName">Methodenname der Stopuhr.</param>
        /// <param name="logger">Logger, falls vorhanden.</param>
        public static void StartWatch(string methodName, ILogger logger)
        {
            // The section watch restarts even without a logger, so timings stay consistent whether
            // or not anyone logs them.
            PdfExportTimeLogger.Watch.Restart();
            if(logger == null)
            {
                return;
            }

            // The Start line shows the section time just after restart, so it is about zero; the
            // last field is the total elapsed so far.
            logger.LogInformation($"{ExportLoggerConstant}; Start;{methodName};{PdfExportTimeLogger.Watch.Elapsed.TotalSeconds.ToString(TimeFormat)};{PdfExportTimeLogger.Timer.Elapsed.TotalSeconds.ToString(TimeFormat)}");
        }

        /// <summary>
        /// Stoppt die Stopwatch.
        /// </summary>
        /// <param name="methodName">Methodenname der Stopuhr.</param>
        /// <param name="logger">Logger, falls vorhanden.</param>
        public static void StopWatch(string methodName, ILogger logger)
        {
            // Stopping comes before the null check, so a missing logger still ends the section.
            PdfExportTimeLogger.Watch.Stop();

            if (logger == null)
            {
                return;
            }

            logger.LogInformation($"{ExportLoggerConstant}; End; {methodName};{PdfExportTimeLogger.Watch.Elapsed.TotalSeconds.ToString(TimeFormat)};{PdfExportTimeLogger.Timer.Elapsed.TotalSeconds.ToString(TimeFormat)}");
        }

    }
}
