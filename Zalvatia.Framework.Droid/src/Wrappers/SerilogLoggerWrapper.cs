/*
 * Adapts the framework's ILogger to two sinks: Android logcat and a Serilog logger. Each call
 * first compares the configured threshold with the call's level. A message whose ToString is not
 * null or empty is then written to logcat, with the wrapper's name as the tag. It is also written
 * to Serilog with that name attached as the SourceContext property. Serilog writes from every
 * instance go through one static lock. Overloads that take an exception also send the exception's
 * text to logcat, even when the message is empty.
 */
using System;
using Android.Util;
using Zalvatia.Framework.Logging;
using Serilog.Core;

namespace Zalvatia.Framework.Droid.Wrappers
{
	public class SerilogLoggerWrapper : ILogger
	{
		/// <summary>
		/// Used both as the logcat tag and as the Serilog SourceContext value.
		/// </summary>
		private readonly string _name;

		/// <summary>
		/// A call is dropped when this threshold compares greater than the level that call checks
		/// against.
		/// </summary>
		private readonly LogLevel _logLevel;

		/// <summary>
		/// Not readonly, because the SerilogLogger setter can swap it after construction.
		/// </summary>
		private Logger _serilogLogger;

		public SerilogLoggerWrapper(string name, Logger serilogLogger, LogLevel logLevel)
		{
			_name = name;
			_serilogLogger = serilogLogger;
			_logLevel = logLevel;
		}

		/// <summary>
		/// Calls made after a swap use the new logger; the setter does not take WriteLock.
		/// </summary>
		public Logger SerilogLogger
		{
			get => _serilogLogger;
			set => _serilogLogger = value;
		}

		public void Fatal(object message)
		{
			// Fatal is dropped only when the threshold is above Fatal.
			if (_logLevel > LogLevel.Fatal)
			{
				return;
			}

			// A null message, or one whose ToString is empty, skips both sinks.
			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				// Fatal messages go to logcat at Error priority.
				Log.Error(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Fatal(messageStr);
				}
			}
		}

		public void Fatal(object message, Exception exception)
		{
			if (_logLevel > LogLevel.Fatal)
			{
				return;
			}

			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				Log.Error(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Fatal(exception, messageStr);
				}
			}

			// Reached even when the message was skipped, so logcat still gets the exception text
			// while Serilog gets nothing.
			Log.Error(_name, exception.ToString());
		}

		public void Error(object message)
		{
			// Error, Warn, Info and Debug all test against Debug, so any threshold above Debug
			// silences all four and leaves only Fatal.
			if (_logLevel > LogLevel.Debug)
			{
				return;
			}

			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				Log.Error(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Error(messageStr);
				}
			}
		}

		public void Error(object message, Exception exception)
		{
			if (_logLevel > LogLevel.Debug)
			{
				return;
			}

			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				Log.Error(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Error(exception, messageStr);
				}
			}

			Log.Error(_name, exception.ToString());
		}

		public void Warn(object message)
		{
			if (_logLevel > LogLevel.Debug)
			{
				return;
			}

			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				Log.Warn(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Warning(messageStr);
				}
			}
		}

		public void Warn(object message, Exception exception)
		{
			if (_logLevel > LogLevel.Debug)
			{
				return;
			}

			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				Log.Warn(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Warning(exception, messageStr);
				}
			}

			Log.Warn(_name, exception.ToString());
		}

		public void Info(object message)
		{
			if (_logLevel > LogLevel.Debug)
			{
				return;
			}

			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				Log.Info(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Information(messageStr);
				}
			}
		}

		public void Info(object message, Exception exception)
		{
			if (_logLevel > LogLevel.Debug)
			{
				return;
			}

			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				Log.Info(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Information(exception, messageStr);
				}
			}

			Log.Info(_name, exception.ToString());
		}

		public void Debug(object message)
		{
			if (_logLevel > LogLevel.Debug)
			{
				return;
			}

			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				Log.Debug(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Debug(messageStr);
				}
			}
		}

		public void Debug(object message, Exception exception)
		{
			if (_logLevel > LogLevel.Debug)
			{
				return;
			}

			string messageStr = message?.ToString();
			if (!string.IsNullOrEmpty(messageStr))
			{
				Log.Debug(_name, messageStr);
				lock (WriteLock)
				{
					_serilogLogger.ForContext("SourceContext", _name).Debug(exception, messageStr);
				}
			}

			Log.Debug(_name, exception.ToString());
		}

		/// <summary>
		/// Static, so all wrappers, whatever their name, serialize their Serilog writes on this one
		/// object.
		/// </summary>
		internal static readonly object WriteLock = new object();
	}
}
