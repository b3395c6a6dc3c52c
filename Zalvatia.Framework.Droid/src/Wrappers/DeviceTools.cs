/*
 * Opens files in external viewer apps through FileProvider content URIs, and saves the current
 * logcat output to a file. PDF and JPG files go through the package name plus ".fileprovider"
 * authority, and HTML through the ".html.fileprovider" authority. When no app can handle the
 * intent, the error is logged and an ApplicationException is thrown; other failures are only
 * logged.
 */
using System;
using System.IO;
using Android.Content;
using Android.Media;
using Android.Net;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;
using AndroidX.Core.Content;
using Uri = Android.Net.Uri;

namespace Zalvatia.Framework.Droid.Wrappers
{
	public class DeviceTools : IDeviceTools
	{
		private static ILogger Logger = LogManager.GetLogger(typeof(DeviceTools));

		private readonly Context _context;
		/// <summary>
		/// -d dumps the existing log buffer and exits, so the read loop below ends, and -v time
		/// prefixes each line with a timestamp.
		/// </summary>
		private const string LogcatCommand = "logcat -v time -d";

		public DeviceTools(Context context)
		{
			_context = context;
		}

		public void OpenPdf(string fullFileName)
		{
			try
			{
				using (var file = new Java.IO.File(fullFileName))
				{
					Uri photoURI = FileProvider.GetUriForFile(_context, _context.PackageName + ".fileprovider", file);
					using (var intent = new Intent(Intent.ActionView, photoURI))
					{
						// NewTask allows starting from a context that is not an activity,
						// GrantReadUriPermission lets the viewer read the content URI, and
						// NoHistory keeps the viewer out of the back stack.
						intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);
						_context.StartActivity(intent);
					}
				}
			}
			catch (ActivityNotFoundException ex)
			{
				Logger.Error("No Pdf-viewer installed!!", ex);
				// The original exception is only logged, so callers receive a bare
				// ApplicationException as the signal that no viewer is installed.
				throw new ApplicationException();
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to display pdf", ex);
			}
		}

		public void OpenDwg(string fullFileName)
		{
		}

		public void OpenHtml(string fullFileName)
		{
			try
			{
				var file = new Java.IO.File(fullFileName);

				Uri photoURI = FileProvider.GetUriForFile(_context, _context.PackageName + ".html.fileprovider", file);

				var intent = new Intent(Intent.ActionView, photoURI);
				intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);
				_context.StartActivity(intent);
			}
			catch (ActivityNotFoundException ex)
			{
				Logger.Error("No Browser installed!!", ex);
				throw new ApplicationException();
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to display html", ex);
			}
		}

		public void OpenJpg(string fullFileName)
		{
			// JPG files reuse the PDF path and provider; the intent sets no MIME type, so the
			// viewer is resolved from the URI.
			OpenPdf(fullFileName);
		}

		public void StoreLocatLog(string fullFilePath)
		{
			try
			{
				Java.Lang.Process process = Java.Lang.Runtime.GetRuntime().Exec(LogcatCommand);
				using (var reader = new Java.IO.BufferedReader(new Java.IO.InputStreamReader(process.InputStream)))
				{
					// StreamWriter with a path overwrites any existing file, so each call replaces
					// the previous dump.
					using (var file = new System.IO.StreamWriter(fullFilePath))
					{
						string line = "";
						while ((line = reader.ReadLine()) != null)
						{
							file.WriteLine(line);
						}
					}
				}

				// Asks the media scanner to index the new file so it shows up to media browsers.
				MediaScannerConnection.ScanFile(_context, new string[] { fullFilePath }, null, null);
			}
			catch (Java.Lang.Exception ex)
			{
				Logger.Error("Failed to store logcat", ex);
			}
			catch (Exception ex)
			{
				Logger.Error("Failed to store logcat", ex);
			}
		}
	}
}
