using System;
using System.Collections.Generic;
using System.IO;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvatia.Framework.Common;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.About
{
    /// <summary>
    /// Page model for the about page: the device and app facts it shows, and copying the logs as a
    /// password-protected zip into the app's data folder where the user can reach it.
    /// </summary>
    public class PageAboutOverviewModel : PageModel
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(PageAboutOverviewModel));

        private const string LogFolderName = "Logs";
        private const string LogcatFileName = "Logcat.log";
        /// <summary>
        /// GAP: the password the support team opens the log zip with is nowhere in the code; this one
        /// stands in for it.
        /// </summary>
        private const string LogZipPassword = "DistoPlanLogs";

        private readonly IDeviceInfoHelper _deviceInfoHelper;
        private readonly ISystemIo _systemIo;
        private readonly IDeviceTools _deviceTools;
        private readonly Func<IList<string>> _logFiles;

        /// <param name="logFiles">The app's log files (the log folder and the SDK log), listed when the copy is asked for.</param>
        public PageAboutOverviewModel(IDeviceInfoHelper deviceInfoHelper, ISystemIo systemIo, IDeviceTools deviceTools, Func<IList<string>> logFiles) : base()
        {
            _deviceInfoHelper = deviceInfoHelper;
            _systemIo = systemIo;
            _deviceTools = deviceTools;
            _logFiles = logFiles;
        }

        public string DeviceName => _deviceInfoHelper.Brand;

        public string DeviceModel => _deviceInfoHelper.Model;

        public string FullAppVersion => $"{_deviceInfoHelper.ApplicationVersionName()} ({_deviceInfoHelper.ApplicationVersionCode()})";

        public string SoftwareCode => _deviceInfoHelper.ApplicationVersionCode().ToString();

        public string AndroidVersion => _deviceInfoHelper.OSVersion;

        /// <summary>
        /// Zips the log files with the password into Logs.zip in the data folder; on Android the
        /// system log goes into the zip as well.
        /// </summary>
        public void OnCopyLogsButtonClicked(bool isAndroid)
        {
            try
            {
                _systemIo.CreateAlrinorDirectory();
                var logFiles = _logFiles();
                if (isAndroid)
                {
                    var logcatPath = _systemIo.CombinePath(_systemIo.AlrinorDataDirectory, LogcatFileName);
                    // StoreLocatLog logs and swallows its failures, so the system log goes in only if it was written.
                    _deviceTools.StoreLocatLog(logcatPath);
                    if (_systemIo.FileExists(logcatPath))
                    {
                        logFiles.Add(logcatPath);
                    }
                }

                var logFolder = _systemIo.CombinePath(_systemIo.AlrinorDataDirectory, LogFolderName);
                CreateZip(new ZipFileArgs(logFiles, logFolder, LogZipPassword));

                var zipPath = logFolder + ".zip";
                _systemIo.RefreshFileIndex(new[] { zipPath });
                NotifyUserInfoForExport("toast.export.saved_in", zipPath);
            }
            catch (IOException e)
            {
                Logger.Error("Failed to copy logs", e);
            }
        }
    }
}
