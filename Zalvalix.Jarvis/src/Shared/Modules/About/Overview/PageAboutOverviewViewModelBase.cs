/*
 * Backs the About page: five text view models show device and software details, two buttons copy
 * logs and open the privacy policy, and the toolbar offers a way back to the home page next to the
 * page title. Each detail text comes from a localization id mapped in the app configuration and
 * falls back to the page model's own value. SetModel does the filling, and on every call it also
 * writes the SDK's log entries to a file before wiring the buttons. Permissions is a static list
 * built once for the type.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Localization;

using Zalvalix.Jarvis.App.Droid;

using CH.Alrinor.Sdk.Logging;

using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.About;

using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;

using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Jarvis.Shared.Modules.About.Overview
{
    public class PageAboutOverviewViewModelBase : PageViewModel<PageAboutOverviewModel>
    {
        #region Fields

        /// <summary>
        /// The static constructor fills this once with four Wi-Fi and location permissions, and the
        /// two DistoApplication calls then extend it.
        /// </summary>
        public static readonly IList<string> Permissions;

        private TextViewViewModelBase _nameViewModel;
        private TextViewViewModelBase _deviceModelViewModel;
        private TextViewViewModelBase _versionViewModel;
        private TextViewViewModelBase _codeViewModel;
        private TextViewViewModelBase _androidViewModel;
        private TextButtonViewModelBase _copyLogsViewModel;
        private TextButtonViewModelBase _privacyViewModel;
        private AppConfigurationData _configData;

        #endregion Fields

        #region Constructors

        static PageAboutOverviewViewModelBase()
        {
            Permissions = new List<string>()
            {
                "android.permission.ACCESS_WIFI_STATE",
                "android.permission.ACCESS_FINE_LOCATION",
                "android.permission.CHANGE_WIFI_STATE",
                "android.permission.ACCESS_COARSE_LOCATION"
            };

            App.Droid.DistoApplication.AddAndroidBlePermissions(Permissions);
            App.Droid.DistoApplication.AddStoragePermissions(Permissions);
        }

        public PageAboutOverviewViewModelBase()
        {
            _nameViewModel = new TextViewViewModelBase();
            _deviceModelViewModel = new TextViewViewModelBase();
            _versionViewModel = new TextViewViewModelBase();
            _codeViewModel = new TextViewViewModelBase();
            _androidViewModel = new TextViewViewModelBase();
            _copyLogsViewModel = new TextButtonViewModelBase();
            _privacyViewModel = new TextButtonViewModelBase();


            var toolbarViewModel = new ToolbarViewModel();
            // Both left items use position 1, and the stable sort keeps them in the order added:
            // back button first, then the title.
            toolbarViewModel.AddLeftItem(new ToolbarImageTextItemViewModel(1, "my_devices.home", GetBackIcon())
            {
                Action = ShowHome
            });
            toolbarViewModel.AddLeftItem(new ToolbarTextItemViewModelBase(1, "about.about"));

            Toolbar.SetViewModel(toolbarViewModel);

            // The ConfigData reference is taken once here; SetTextToViewModel reads AboutInfo from
            // it on every SetModel.
            _configData = AppConfigManager.AppConfig.ConfigData;
        }

        #endregion Constructors

        #region Props

        public TextViewViewModelBase NameViewModel
        {
            get { return _nameViewModel; }
        }

        public TextViewViewModelBase DeviceModelViewModel
        {
            get { return _deviceModelViewModel; }
        }

        public TextViewViewModelBase VersionViewModel
        {
            get { return _versionViewModel; }
        }

        public TextViewViewModelBase CodeViewModel
        {
            get { return _codeViewModel; }
        }

        public TextViewViewModelBase AndroidViewModel
        {
            get { return _androidViewModel; }
        }

        public TextButtonViewModelBase CopyLogsViewModel
        {
            get { return _copyLogsViewModel; }
        }

        public TextButtonViewModelBase PrivacyViewModel
        {
            get { return _privacyViewModel; }
        }

        #endregion

        private int GetBackIcon()
        {
            return GetImageId("ic_left");
        }

        private void ShowHome()
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel), ActivationArgs.Empty);
        }

        public override void SetModel(IPageModel model)
        {
            // The base call must run first so that Model refers to the new page model before its
            // fields are read below.
            base.SetModel(model);

            SetTextToViewModel(_nameViewModel, "aboutDeviceName", Model.DeviceName);
            SetTextToViewModel(_deviceModelViewModel, "aboutDeviceModel", Model.DeviceModel);
            SetTextToViewModel(_versionViewModel, "aboutSoftwareVersion", Model.FullAppVersion);
            SetTextToViewModel(_codeViewModel, "aboutSoftwareCode", Model.SoftwareCode);
            SetTextToViewModel(_androidViewModel, "aboutSoftwareIosAndroidVersion", Model.AndroidVersion);

            // Runs on every SetModel and rewrites the log file before the copy-logs button is
            // wired.
            UpdateSDKLogs();

            bool isAndroid = false;
            isAndroid = true;
            // The handler reads isAndroid when the button is clicked, and by then it is true.
            SetBtnViewModel(_copyLogsViewModel, TextLocalization.GetLocalizedText("about.copy_logs"), (o) => Model.OnCopyLogsButtonClicked(isAndroid));
            // The button caption is localized now, while the privacy URL is localized only when
            // the button is pressed.
            SetBtnViewModel(_privacyViewModel, TextLocalization.GetLocalizedText("about.alrinor_privacy_policy.title_btn"), (o) => OpenUrl(TextLocalization.GetLocalizedText("about.alrinor_privacy_policy.url_btn")));
        }

        private void OpenUrl(string url)
        {
            SyncedLauncher.Open(url);
        }

        private void SetBtnViewModel(TextButtonViewModelBase vm, string localizedText, Action<object> action)
        {
            vm.Text = localizedText;
            vm.Action = action;
        }

        /// <summary>
        /// Each log entry is converted with ToString; a null entry stays null in the result rather
        /// than being skipped.
        /// </summary>
        private List<string> GetSdkLogs()
        {
            var logs = Logs.GetLogs();
            var toReturn = new List<string>();

            for (int i = 0; i < logs.Size(); i++)
            {
                var entry = logs.Get(i)?.ToString();
                toReturn.Add(entry);
            }
            return toReturn;
        }

        private void UpdateSDKLogs()
        {
            try
            {
                // The file name is fixed, so each run overwrites the previous SDK.log in the
                // user's documents folder.
                var filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "SDK.log");
                var logs = GetSdkLogs();

                File.WriteAllLines(filepath, logs);
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed, so the rest of SetModel still fills the
                // page.
                Logger.Fatal("Can't store SDK logs", e);
            }
        }

        private void SetTextToViewModel(TextViewViewModelBase viewModel, string jsonKey, string defaultValue)
        {

            // Example: when AboutInfo maps "aboutDeviceName" to a non-empty id, that id's
            // localized text is shown. With no entry or an empty one, the model's DeviceName is
            // shown instead.
            string textId = _configData.AboutInfo.GetValueOrDefault(jsonKey);

            if (!string.IsNullOrEmpty(textId))
            {
                viewModel.Text = TextLocalization.GetLocalizedText(textId);
            }
            else
            {
                viewModel.Text = defaultValue;
            }
        }
    }
}
