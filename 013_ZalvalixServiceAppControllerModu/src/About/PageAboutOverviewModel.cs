using System.IO;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvatia.Framework.Common;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.About
{
    /// <summary>
    /// Page model for the about page: the device and app facts it shows, and copying the logs to
    /// the app's data folder where the user can reach them.
    /// </summary>
    public class PageAboutOverviewModel : PageModel
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(PageAboutOverviewModel));

        private const string LogFileName = "Jarvis.log";
        private const string LogcatFileName = "Logcat.log";
        private const int MaxLogSize = 10 * 1024 * 1024;

        private readonly IDeviceInfoHelper _deviceInfoHelper;
        private readonly ISystemIo _systemIo;
        private readonly IDeviceTools _deviceTools;

        public PageAboutOverviewModel(IDeviceInfoHelper deviceInfoHelper, ISystemIo systemIo, IDeviceTools deviceTools) : base()
        {
            _deviceInfoHelper = deviceInfoHelper;
            _systemIo = systemIo;
            _deviceTools = deviceTools;
        }

        public string DeviceName => _deviceInfoHelper.Brand;

        public string DeviceModel => _deviceInfoHelper.Model;

        public string FullAppVersion => $"{_deviceInfoHelper.ApplicationVersionName()} ({_deviceInfoHelper.ApplicationVersionCode()})";

        public string SoftwareCode => _deviceInfoHelper.ApplicationVersionCode().ToString();

        public string AndroidVersion => _deviceInfoHelper.OSVersion;

        /// <summary>
        /// Writes the app log into the data folder; on Android the system log goes beside it.
        /// </summary>
        public void OnCopyLogsButtonClicked(bool isAndroid)
        {
            try
            {
                _systemIo.CreateAlrinorDirectory();
                var logPath = _systemIo.CombinePath(_systemIo.AlrinorDataDirectory, LogFileName);
                using (var writer = new StreamWriter(_systemIo.CreateFile(logPath)))
                {
                    writer.Write(LogManager.ReadLogFileContent(MaxLogSize));
                }

                var paths = new[] { logPath };
                if (isAndroid)
                {
                    var logcatPath = _systemIo.CombinePath(_systemIo.AlrinorDataDirectory, LogcatFileName);
                    _deviceTools.StoreLocatLog(logcatPath);
                    paths = new[] { logPath, logcatPath };
                }

                _systemIo.RefreshFileIndex(paths);
                NotifyUserInfoForExport("toast.export.saved_in", logPath);
            }
            catch (IOException e)
            {
                Logger.Error("Failed to copy logs", e);
            }
        }
    }
}
