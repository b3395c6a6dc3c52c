using Android.App;
using Android.Views;
using Android.Runtime;
using Android.Content;
using Android.Util;
using AndroidX.AppCompat.App;
using Telrenex.Api.AndroidWrapper.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Zalvalix.Core.DistoMath;
using Zalvalix.Service.AppController;
using System;
using System.Globalization;
using System.IO;
using Zalvalix.Common.Droid.Modules.MyDevices;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.ApplicationManagement.NotificationService;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.GarnoRix.Wrapper;
using Zalvalix.Ceres.Wrapper;
using Zalvalix.Jarvis.App.Droid.Utility.Notifications;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Help;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.CadExport;
using Zalvalix.Service.Devices;
using Zalvalix.Service.DistoStereo;
using Zalvalix.Service.JarvisPersistence;
using Zalvalix.Service.JpegExport;
using Zalvalix.Service.PdfExport;
using Zalvalix.Service.PdfRasterizing;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.TeighaLib.Wrapper;
using Zalvalix.Tiles.Api.Wrapper;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Factory;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.User;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Modules.About.Overview;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.Overview;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.About;
using Zalvalix.Service.AppController.Modules.InAppPurchase;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.Http;
using Zalvalix.Service.InAppBilling;
using Zalvalix.Service.InAppBilling.Models;
using Zalvalix.Service.Localization;
using Zalvalix.Service.Persistence;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Service.Settings;
using Zalvatia.Framework.Common;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Droid;
using Zalvatia.Framework.Droid.Wrappers;
using Zalvatia.Framework.Localization;
using Zalvatia.Framework.Logging;
using Firebase.Crashlytics;
using Telrenex.Api.Service;
using DeviceInfo = Zalvalix.DataModel.ApplicationManagement.ApplicationData.DeviceInfo;
using Java.Util;
using Java.Lang.Reflect;

namespace Zalvalix.Jarvis.App.Droid
{
    [global::Android.App.ApplicationAttribute(Name = "argos.android.DistoApplication")]
    public class DistoApplication : global::Android.App.Application, Application.IActivityLifecycleCallbacks, IDistoJarvisApplication, IAppBillingLogger
    {
        public class DebugGlobalRefHelper
        {

            public void DumpGlobalRefTable()
            {
#if DEBUG
                Java.Lang.Class
                    .ForName("dalvik.system.VMDebug")
                    .GetDeclaredMethod("dumpReferenceTables")
                    .Invoke(null, _args);
#endif
            }

            readonly Method _dumpGREFTableMethod = Java.Lang.Class.ForName(
                "dalvik.system.VMDebug")
               .GetDeclaredMethod("dumpReferenceTables");
            private readonly Java.Lang.Object[] _args = new Java.Lang.Object[] { };
        }

        private const string PrefFileName = "pref_file";
        private const string GoogleServicesJarvisApiKey = "<GOOGLE_API_KEY>";
        private const string GoogleServiceSecret = "<GOOGLE_SERVICE_SECRET>";

        private static readonly string AppLogFilePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "logs", "DistoPlan.log");
        private static readonly string PersonalFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        private static readonly string TempAppFolderPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "tmp");
        private static readonly string BelnodexCacheFolderPath = Path.Combine(PersonalFolderPath, "belnodex");
        private readonly ILogger _logger;
        private readonly DeviceInfo _deviceInfo;
        private AppLifecycleManager _lifecycleManager;
        private HttpService httpService;
        private IDistoTiles _distoTiles;
        private WeakReference<AppCompatActivity> _activeActivity;
        private ICeresSolver _ceresSolver;
        private ITextLocalization _textLocalization;
        private INumberLocalization _numberLocalization;
        private SettingsService _settingsService;

        

        private ISharedPreferences _prefs;

        public IUserReviewViewModelHelper UserReviewHelper { get; private set; }

        public ISoundsUtility SoundsUtility
        {
            get; set;
        }

        public IAppController AppController => _appController;
        public ISharedPreferencesEditor SharedPrefEditor { get; private set; }
        public ActivityFactory ActivityFactory { get; private set; }
        public PermissionHandler PermissionHandler { get; private set; }
        public ProgressbarViewModelBase ProgressBarViewModel { get; private set; }
        public IInAppBillingService InAppBillingService { get; private set; }
        public IStorePersistence StorePersistence { get; private set; }
        public SystemIo SystemIo { get; private set; }
        public DistoDeviceAbstraction DistoDeviceAbstraction { get; private set; }
        public AppConfigurationData ConfigData { get; set; }
        public IFileInZipCompression FileCompression { get; private set; }
        public int UiThreadId { get; private set; }
        public Dictionary<string, DialogViewModel> DialogViewModels { get; set; }
        public bool IsInitialized { get; private set; }
        public bool IsSplashHidden { get; set; }
        private IList<string> _logFiles
        {
            get
            {
                try
                {
                    var logFiles = Directory.GetFiles(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "logs")).ToList();
                    logFiles.Add(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "SDK.log"));
                    return logFiles;
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to get log files from cache directory", e);
                    return new List<string>();
                }
            }
        }
        public IDeviceInfoHelper DeviceInfoHelper
        {
            get
            {
                if (_deviceInfoHelper == null)
                {
                    _deviceInfoHelper = new DeviceInfoHelper(this);
                }

                return _deviceInfoHelper;
            }
        }

        private IDeviceInfoHelper _deviceInfoHelper;

        public bool IsInProgress => _progressModel.IsInProgress;

        public ISharedPreferences SharedPreferences
        {
            get
            {
                if (_prefs == null)
                {
                    _prefs = GetSharedPreferences(PrefFileName, FileCreationMode.Private);
                }
                return _prefs;
            }
        }

        public AppCompatActivity ActiveActivity
        {
            get
            {
                _activeActivity.TryGetTarget(out AppCompatActivity activity);
                return activity;
            }
            set
            {
                Logger.Info("Set active activity to : " + value);
                _activeActivity = new WeakReference<AppCompatActivity>(value);
            }
        }

        public bool IsAppIsInForeground => _lifecycleManager.IsAppInForeground;

        public ITextLocalization TextLocalization => _textLocalization;
        public INumberLocalization NumberLocalization => _numberLocalization;
        public ISettingsService SettingsService => _settingsService;

        private bool _isInitializing;
        private readonly string _userKey = "user_id_key";
        private ProgressContainerModel _progressModel;
        private AppController _appController;
        private DebugGlobalRefHelper _debugGlobalRefWorker;
        public bool ModuleOnboardingsAlreadyShown = false;
        public bool AreStartScreenAlreadyPresents = false;
        public bool AreWhatsNewScreenAlreadyPresents = false;
        public bool IsP2PStarted = false;
        private IBitmapUtility _bitmapUtility;

        public DebugGlobalRefHelper DebugGlobalRefWorker => _debugGlobalRefWorker;
        private ILogger Logger => _logger;

        private static readonly Dictionary<global::System.Type, IList<string>> PagePermissions =
            new Dictionary<global::System.Type, IList<string>>
            {
                {typeof(PageSketchOnPhotoModel), PageJarvisSketchViewModelBase<PageSketchOnPhotoModel>.Permissions},
                {typeof(PageSketchOnPlanModel), PageJarvisSketchViewModelBase<PageJarvisSketchModel>.Permissions},
                {typeof(PageJarvisP2PModel), PageSketchP2PViewModelBase<PageJarvisP2PModel>.Permissions},
                {typeof(PageSketchP2PMeasure3DModel), PageSketchP2PViewModelBase<PageSketchP2PMeasure3DModel>.Permissions},
                {typeof(PageExcavationModel), PageSketchP2PViewModelBase<PageExcavationModel>.Permissions},
                {typeof(PageSmartRoomModel), PageSmartRoomViewModelBase.Permissions},
                {typeof(PageWorkManagerOverviewModel), PageWorkManagerOverviewViewModelBase.Permissions},
                {typeof(PageWorkManagerListModel), PageWorkManagerListViewModelBase<PageWorkManagerListModel>.Permissions},
                {typeof(PageDevicesOverviewModel), PageDevicesOverviewViewModel.Permissions},
                {typeof(PageSettingsUserModel), PageSettingsUserViewModel.Permissions},
                {typeof(PageAboutOverviewModel), PageAboutOverviewViewModelBase.Permissions}
            };

        public DistoApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            UiThreadId = global::System.Environment.CurrentManagedThreadId;
            
            LogManager.LoggerProvider = new SerilogLoggerProvider(AppLogFilePath, 5, LogLevel.Debug);
            _logger = LogManager.GetLogger(typeof(DistoApplication));

            ConfigData = AppConfigManager.AppConfig.ConfigData;
            _logger.Info($"Start {ConfigData.ApplicationName} application V.{DeviceInfoHelper.ApplicationVersionName()} ({DeviceInfoHelper.ApplicationVersionCode()})");
            DialogViewModels = new Dictionary<string, DialogViewModel>();
            LocalizationManager.Create(new PoTranslationFileReader());
            string folder = "Languages";
            string[] fileNames = Assets.List(folder);
            foreach (var path in fileNames)
            {
                int separator = path.IndexOf('.', 0);
                var language = path.Substring(0, separator);
                LocalizationManager.Instance.RegisterLanguage(language, () => Assets.Open(Path.Combine(folder, path)));
            }
            LocalizationManager.Instance.SetLanguage("en");
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;

            _deviceInfo = new DeviceInfo(
                DeviceInfoHelper.Brand,
                DeviceInfoHelper.Model,
                DeviceInfoHelper.ApplicationVersionName(),
                DeviceInfoHelper.ApplicationVersionCode(),
                DeviceInfoHelper.OSVersion,
                AppName.ZalvalixPlan,
                OsType.Android);

            SharedPrefEditor = SharedPreferences.Edit();
            UpdateStartScreensState();

            _lifecycleManager = new AppLifecycleManager(1000);
            _lifecycleManager.AppToBackground += OnAppToBackground;

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            if ((int)global::Android.OS.Build.VERSION.SdkInt < 26)
            {
                StartService(new Intent(this, typeof(CleanupService)));
            }
        }

        public override void OnCreate()
        {
            base.OnCreate();
            CreateUser();

            if (PackageName != "Disto.Jarvis.App.Droid.Test" &&
                ConfigData.IsCrashlyticsEnabled)
            {
                SetupCrashlytics();
            }

            RegisterActivityLifecycleCallbacks(this);

            Logger.Info($"OnCreate {GetType()}");
        }

        
        public string GetDistoCommandsJson()
        {
            using (var stream = Assets.Open("commands.json"))
            using (var streamReader = new StreamReader(stream))
            {
                return streamReader.ReadToEnd();
            }
        }

        public bool IsDialogVisible(string dialogName)
        {
            return DialogViewModels.ContainsKey(dialogName);
        }

        public DialogViewModel GetDialogViewModel(string dialogName)
        {
            return DialogViewModels[dialogName];
        }

        public DeviceModelInfo GetDeviceModelInfo(DeviceEntry deviceEntry)
        {
            try
            {
                string fileName = deviceEntry.DeviceModelShort.GetXmlFileName();
                var deserializer = new XmlAssetsFileDeserializer<DeviceModelInfo>(Assets, fileName);
                return deserializer.Deserialize();
            }
            catch (Exception e)
            {
                if (ConfigData.IsCrashlyticsEnabled)
                {
                    FirebaseCrashlytics.Instance.Log(e + " " + deviceEntry);
                }

                Logger.Error($"Can't get {nameof(GetDeviceModelInfo)}", e);

                return null;
            }
        }

        public void InitializeApplication()
        {
            try {
                if (!_isInitializing && !IsInitialized) {
                    _isInitializing = true;
                    PrintDeviceInfo();
                    
                    InitializeApplicationService();
                    InitializeModuleServices();

                    if (!IsSplashHidden && IsInitialized) {
                        Logger.Info("App controller start from initializer");
                        AppController.Start();
                    }
                } 
                else if (AppController != null && AppController.ActiveModule == null) {
                    // The activity was destroyed by the system due to a config change
                    // or resources released to favor higher prio apps.
                    AppController.Stop();
                    AppController.Start();
                } 
                else if (ActivityFactory != null && AppController != null) {
                    // The activity was destroyed because we stopped the app
                    // Let's restart it.
                    ActivityFactory.CreateActivity(AppController.ActiveModule?.GetType());
                }
            } 
            catch (Exception e) 
            {
                Logger.Fatal("Initialize application failed", e);
            } 
        }

        /// <summary>
        /// The composition root: creates the services, the Jarvis modules and the app controller,
        /// registers the modules and marks the application as initialized.
        /// </summary>
        private void InitializeApplicationService()
        {
            _appController = new AppController();
            _appController.ModuleChanged += OnModuleChanged;
            ActivityFactory = new ActivityFactory(this);
            PermissionHandler = new PermissionHandler();
            _progressModel = new ProgressContainerModel();
            ProgressBarViewModel = new ProgressbarViewModelBase(_progressModel);
            SoundsUtility = new SoundsUtility();
            UserReviewHelper = new UserReviewViewModelHelper(_settingsService, DeviceInfoHelper.ApplicationVersionName());

            MigrateAlrinorFiles();
            UpdateConfigFolder();

            var dataContext = _appController.DataContext;
            _bitmapUtility = new BitmapUtility();
            FileCompression = new FileCompression(this);
            var locationProvider = new DroidLocationProvider(this);
            var deviceTools = new DeviceTools(this);

            var cmiPersistence = new CmiPersistence(SystemIo, (IFileCompression)FileCompression, dataContext, _settingsService, _bitmapUtility);
            cmiPersistence.CreateAlrinorDirectory();
            var recentsPersistence = new RecentsPersistence(SystemIo, cmiPersistence);
            recentsPersistence.LoadRecents();
            var exportPersistence = new ExportPersistence(SystemIo);
            StorePersistence = new StorePersistence(SystemIo);
            var distoFileService = new DistoFileService(cmiPersistence, recentsPersistence, dataContext);
            var sketchService = new SketchService(dataContext, distoFileService, _deviceInfo, locationProvider, _settingsService, _textLocalization);
            sketchService.NewDocumentEvent += OnNewDocument;

            DistoDeviceAbstraction = new DistoDeviceAbstraction();
            try
            {
                DistoDeviceAbstraction.Initialize(this, ConfigData.AlrinorRealKeyLicense, ConfigData.AlrinorUpdateKeyLicense);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to initialize the device SDK", e);
            }
            var devicesService = new DevicesService(new DevicesPersistence(SystemIo), DistoDeviceAbstraction);

            _ceresSolver = new CeresSolver();
            _distoTiles = new DistoTiles(new DistoStatusAccessor());
            var distoTilesService = new DistoTilesService(_distoTiles);
            var distoSensor = new DistoSensor();
            var pdfRasterizer = new PdfRasterizer();
            var calculatorFactory = new CalculatorFactory();

            // Export: the PDF, CAD and JPG services behind the export manager.
            var exportValues = new ExportValues();
            var exportBitmapUtility = new ExportBitmapUtility(_bitmapUtility);
            var exportLocationProvider = new ExportLocationProvider(locationProvider);
            var textMeter = new TextMeter();
            // GAP: no IGeoProvider (map image and reverse geocoding of the export header) is written
            // yet; the PDF header then shows no map and falls back to the project address.
            IExportGeoProvider exportGeoProvider = null;
            var pdfExport = new PdfExportInterface(_settingsService, (TextLocalization)_textLocalization, (NumberLocalization)_numberLocalization,
                exportGeoProvider, null, distoFileService, exportValues, exportBitmapUtility, exportLocationProvider, textMeter,
                calculatorFactory, new ExportLoggerWrapper(typeof(PdfExportInterface)), distoFileService.GetAndClearTempFolder());
            var cadExport = new CadExportInterface(_settingsService, (TextLocalization)_textLocalization, (NumberLocalization)_numberLocalization,
                distoFileService, new TeighaCore(), exportBitmapUtility, exportLocationProvider, textMeter, calculatorFactory,
                new ExportLoggerWrapper(typeof(CadExportInterface)));
            // The fonts, icons and CAD templates the exporters read by path are copied out of their assemblies.
            var exportSystemIo = new ExportSystemIo(SystemIo);
            PdfExportInterface.DeployEmbeddedResources(exportSystemIo);
            CadExportInterface.DeployEmbeddedResources(exportSystemIo);
            var jpgExport = new JpgExportInterface((NumberLocalization)_numberLocalization, exportValues, exportBitmapUtility, calculatorFactory,
                new ExportLoggerWrapper(typeof(JpgExportInterface)));
            var exportManager = new ExportManager(distoFileService, _settingsService, exportPersistence, _progressModel, deviceTools,
                pdfExport, cadExport, jpgExport, exportValues, _bitmapUtility, _textLocalization, new AnalyticsServiceStub());

            httpService = new HttpService(JarvisConstants.PurchasesBaseUrlLive, new JsonContentConverter());
            InAppBillingService = new InAppBillingService(this);
            var notificationManager = new JarvisNotificationManager(new DroidNotificationHelper(this, _textLocalization), StorePersistence);

            AddModule(new ModuleJarvisHomeModel(sketchService, devicesService, _settingsService, _progressModel));
            AddModule(new ModuleJarvisSketchModel(sketchService, dataContext, distoSensor, _ceresSolver, _progressModel, _settingsService,
                exportManager, cmiPersistence, _bitmapUtility, recentsPersistence, SystemIo, devicesService, distoTilesService,
                distoFileService, _numberLocalization, calculatorFactory.CreateExcavationCalculator(), pdfRasterizer));
            AddModule(new ModuleJarvisWorkManagerModel(dataContext, cmiPersistence, SystemIo, _settingsService, _progressModel,
                recentsPersistence, distoFileService, sketchService, devicesService, exportPersistence, exportManager, deviceTools,
                _numberLocalization));
            AddModule(new ModuleMyDevicesModel(sketchService, devicesService, _settingsService, _progressModel));
            AddModule(new ModuleJarvisSettingsModel(_textLocalization, _numberLocalization, _settingsService, _bitmapUtility, SystemIo,
                sketchService, devicesService, _progressModel));
            AddModule(new ModuleInAppPurchaseModel(notificationManager, sketchService, devicesService, _settingsService, _progressModel));
            AddModule(new ModuleJarvisHelpModel(_settingsService, sketchService, devicesService, _progressModel));
            AddModule(new ModuleJarvisAboutModel(_settingsService, sketchService, devicesService, _progressModel, DeviceInfoHelper,
                SystemIo, deviceTools, () => _logFiles));

            IsInitialized = true;
        }

        private void PrintDeviceExtendedInfo()
        {
            PrintDeviceInfo(DeviceInfoHelper.ToExtendedString());
        }

        private void PrintDeviceInfo()
        {
            PrintDeviceInfo(DeviceInfoHelper.ToString());
        }

        private void PrintDeviceInfo(string infoText)
        {
            Logger.Debug("----------------- DEVICE INFO------------------------");
            Logger.Debug(infoText);
            Logger.Debug("-----------------------------------------------------");
        }

        
        public void TryActivateModulePage(global::System.Type module, global::System.Type page, ActivationArgs args)
        {
            var activeActivity = ActiveActivity as ModuleActivity;
            if (activeActivity != null)
            {
                activeActivity.PageViewModel.TryLeavePage(() =>
                {
                    ExecutePermissionAware(page, () =>
                    {
                        _appController.ActivateModulePage(module, page, args);
                    });
                }, args, page);
                return;
            }

            Logger.Fatal("Something went wrong, Activity must be ModuleActivity");
        }

        public void TryReloadModulePage(global::System.Type page, ActivationArgs args)
        {
            var activeActivity = ActiveActivity as ModuleActivity;
            if (activeActivity != null)
            {
                activeActivity.PageViewModel.TryLeavePage(() =>
                {
                    ExecutePermissionAware(page, () =>
                    {
                        _appController.ReloadModulePage(args);
                    });
                }, args, page);
                return;
            }

            Logger.Fatal("Something went wrong, Activity must be ModuleActivity");
        }

        public void DoOnNotPurchased()
        {
            TryActivateModulePage(typeof(ModuleInAppPurchaseModel), typeof(PageInAppPurchaseModel), new ActivationArgs());
        }

        public void TryActivateModule(global::System.Type module, ActivationArgs args)
        {
            var activeActivity = ActiveActivity as ModuleActivity;
            if (activeActivity != null)
            {
                var page = _appController.DetermineLastPageToLoad(module);
                activeActivity.PageViewModel.TryLeavePage(() => {
                    ExecutePermissionAware(page, () => _appController.ActivateModule(module, args));
                }, args, page);
                return;
            }

            Logger.Fatal("Something went wrong, Activity must be ModuleActivity");
        }

        public void TryActivatePage(global::System.Type page, ActivationArgs args, bool addToStack = true)
        {
            var activeActivity = ActiveActivity as ModuleActivity;
            if (activeActivity != null)
            {
                activeActivity.PageViewModel.TryLeavePage(() => {
                    ExecutePermissionAware(page, () => _appController.ActivatePageInTheSameModule(page, args, addToStack));
                }, args, page);
                return;
            }

            Logger.Fatal("Something went wrong, Activity must be ModuleActivity");
        }

        public void TryNavigateBack()
        {
            var baseActivity = ActiveActivity;
            var activeActivity = baseActivity as ModuleActivity;
            if (activeActivity != null)
            {
                ExecuteOnWorkerThread(() =>
                {
                    var entry = _appController.NavigationStackEntries.LastOrDefault();
                    if (entry?.Page != null)
                    {
                        activeActivity.PageViewModel.TryLeavePage(() => ExecuteOnWorkerThread(() =>
                        {
                            _appController.NavigateBack();
                        }), new BackPressActivationArgs(), entry.Page.GetType());
                    }
                    else
                    {
                        Logger.Warn("Can't go back, no more entries in the back stack");
                    }
                });
                return;
            }

            Logger.Fatal("Something went wrong, Activity must be ModuleActivity");
        }

        public void ExecuteOnWorkerThread(Action action)
        {
            // If running on UI thread we need to delegate this to another thread first
            // Current action might not be able to complete without letting the UI Thread finish (eg. show a UI prompt)
            if (Environment.CurrentManagedThreadId == UiThreadId)
            {
                Task.Factory.StartNew(action);
            }
            else
            {
                action();
            }
        }

        public void ExecutePermissionAware(global::System.Type type, Action action)
        {
            ExecuteOnWorkerThread(() =>
            {
                if (CheckPermissions(type))
                {
                    action();
                }
                else
                {
                    Task.Factory.StartNew(() =>
                    {
                        if (RequestPermissions(type))
                        {
                            action();
                        }
                    });
                }
            });
        }

        public bool CheckModule(global::System.Type activity)
        {
            return ActivityFactory.CheckActivity(AppController.ActiveModule.GetType(), activity);
        }

        public void UpdateActivity()
        {
            if (ActivityFactory != null && AppController != null && AppController.ActiveModule != null)
            {
                ActivityFactory.CreateActivity(AppController.ActiveModule.GetType());
            }
        }

        private bool RequestPermissions(global::System.Type pageType)
        {
            if (PagePermissions.ContainsKey(pageType))
            {
                var permissions = PagePermissions[pageType];
                return PermissionHandler.CheckAndRequestPermissions(ActiveActivity, permissions);
            }
            return true;
        }

        private bool CheckPermissions(global::System.Type pageType)
        {
            if (PagePermissions.ContainsKey(pageType))
            {
                var permissions = PagePermissions[pageType];
                return PermissionHandler.CheckPermissions(ActiveActivity, permissions);
            }
            return true;
        }

        public void SetupSettingsLocalization()
        {
            SystemIo = new SystemIo(this, ConfigData.DirectoryName, ConfigData.FolderName);
            SettingsPersistence persistence = new SettingsPersistence(SystemIo);
            _settingsService = new SettingsService(persistence);

            string twolanguageISOname = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            Logger.Info("system language=" + twolanguageISOname);

            if (LocalizationManager.Instance.Languages.Contains(twolanguageISOname))
            {
                Logger.Info("register system language");
                _settingsService.RegisterSetting("language", twolanguageISOname);
            }
            else
            {
                Logger.Info("register language english");
                _settingsService.RegisterSetting("language", "en");
            }
            _settingsService.RegisterSetting("unit.length", Zalvalix.DataModel.Localization.LengthUnit.Meter.ToString());
            _settingsService.RegisterSetting("unit.area", Zalvalix.DataModel.Localization.AreaUnit.SquareMeter.ToString()); 
            _settingsService.RegisterSetting("unit.volume", Zalvalix.DataModel.Localization.VolumeUnit.CubicMeter.ToString());
            _settingsService.RegisterSetting("unit.angle", Zalvalix.DataModel.Localization.AngleUnit.Degree.ToString());

            _settingsService.RegisterSetting("user.user_name", string.Empty);
            _settingsService.RegisterSetting("user.user_email", string.Empty);
            _settingsService.RegisterSetting("user.user_position", string.Empty);
            _settingsService.RegisterSetting("user.company_name", string.Empty);
            _settingsService.RegisterSetting("user.company_address", string.Empty);
            _settingsService.RegisterSetting("user.company_logo", string.Empty);
            _settingsService.RegisterSetting("user.company_logo_file_name", string.Empty);
            _settingsService.RegisterSetting("sketch.snapping", bool.TrueString);
            _settingsService.RegisterSetting("onboarding.sketch_plan", bool.TrueString);
            _settingsService.RegisterSetting("onboarding.measure_plan", bool.TrueString);
            _settingsService.RegisterSetting("onboarding.smart_room", bool.TrueString);
            _settingsService.RegisterSetting("onboarding.sketch_on_photo", bool.TrueString);
            _settingsService.RegisterSetting("onboarding.measure_3d", bool.TrueString);
            _settingsService.RegisterSetting("start_screen", bool.FalseString);
            _settingsService.RegisterSetting("whats_new_screen", bool.FalseString);
            _settingsService.RegisterSetting("sketch_on_photo.snapping", bool.FalseString);
            _settingsService.RegisterSetting("circumference_show.labels", bool.TrueString);
            _settingsService.RegisterSetting("area_show.labels", bool.TrueString);
            _settingsService.RegisterSetting("distance_show.labels", bool.TrueString);
            _settingsService.RegisterSetting("reality_capture.font_size", FontSizes.Default.ToString());
            _settingsService.RegisterSetting("settings.play_sounds", bool.TrueString);
            _settingsService.RegisterSetting("device_auto_connect", bool.FalseString);
            _settingsService.RegisterSetting("workmanager.sort", EWorkManagerSortType.Best_fit_content.ToString());
            _settingsService.RegisterSetting("general.installation_date", string.Empty);
            _settingsService.RegisterSetting("general.latest_version", string.Empty);
            _settingsService.RegisterSetting("general.should_show_app_review", bool.FalseString);
            _settingsService.RegisterSetting("general.is_app_review_postponed", bool.FalseString);
            _settingsService.RegisterSetting("general.times_review_has_been_shown", "0");

            _textLocalization = new TextLocalization(_settingsService);
            _numberLocalization = new NumberLocalization(_settingsService);

            string selectedLanguage = _textLocalization.SelectedLanguage;
            if (ActiveActivity != null && ActiveActivity is BaseActivity)
            {
                var bundle = new global::Android.OS.Bundle();
                bundle.PutString("content_type", selectedLanguage);
                ((BaseActivity)ActiveActivity).LogFirebaseEvent("LanguageValue_AppStarted", bundle);
            }
        }

        private void CreateTempPdfExport(DistoFileService distoFileService, ExportPersistence exportPersistence, DataModel.Export.IPdfExportService pdfExport)
        {
            Task.Factory.StartNew(() =>
            {
                string tempFolder = distoFileService.GetAndClearTempFolder();
                exportPersistence.CreateTempPdfExport(new DataModel.Common.DistoFileModel.DistoFile(), pdfExport.ExportSketchBasic);
            });
        }

        public void GetMyPurchases()
        {
            CheckAndRetryFailedBackendPurchase();
            CheckAndRetryFailedGooglePlayPurchase();

            InAppBillingService.GetMyPurchases(
                data =>
                {
                    OnActivePurchasesDataReceived(data);
                }, error =>
                {
                    AppBillingErrorHelper.CatchBillinError(error, this);
                });
        }

        private void SaveReceiptIdInSharedPrefs(string id)
        {
            SharedPrefEditor?.PutBoolean("was_account_disabled", false);
            SharedPrefEditor?.PutBoolean("was_account_paused", false);
            SharedPrefEditor?.PutString("previous_receipt_id", id);
            SharedPrefEditor?.Apply();
        }

        private void CheckAndRetryFailedBackendPurchase()
        {
            var signedData = GetGooglePlayVerifyDataFromSharedPref();
            if (signedData != null)
            {
                Logger.Info($"{nameof(CheckAndRetryFailedBackendPurchase)}: There is saved data received from Play Store about last purchase. Have to make retry request.");
                InAppBillingService.RetryMakePurchase(signedData, RemoveGooglePlayPurchaseDataFromSharedPref,
                    error => { AppBillingErrorHelper.CatchBillinError(error, this); });
            }
        }

        public void CheckAndRetryFailedGooglePlayPurchase()
        {
            var storeId = GetStoreIdFromSharedPref();
            if (!string.IsNullOrEmpty(storeId))
            {
                Logger.Info($"{nameof(CheckAndRetryFailedGooglePlayPurchase)}: There is saved a storeID. Have to check if it already existing in Google Play.");
                bool unlimited = storeId.Equals("unlimited");
                InAppBillingService?.CheckIfPurchaseExistInGooglePlayStore(storeId, unlimited, null, error =>
                {
                    AppBillingErrorHelper.CatchBillinError(error, this);
                 }, 
                  googlePlayStoreData =>
                  {
                      SaveReceiveVerifyDataFromGooglePlayInSharePref(googlePlayStoreData);
                  }, null);
            }
        }

        public void OnActivePurchasesDataReceived(MyPurchasesData data)
        {
            StorePersistence.Clear();
            if (data == null || data.Active == null || data.Active.Count == 0)
            {
                return;
            }

            var module = AppController.GetModule(typeof(ModuleInAppPurchaseModel)) as ModuleInAppPurchaseModel;
            if (module?.PageInAppPurchaseModel != null)
            {
                var page = module.PageInAppPurchaseModel;
                foreach (var purchasedItem in data.Active)
                {
                    page.SavePurchase(purchasedItem.Items, purchasedItem.ExpirationDays);
                    InAppPurchaseHelper.Instance().AddPurchasedItems(purchasedItem.Items);
                }
            }
        }

        public void SaveReceiveVerifyDataFromGooglePlayInSharePref(IList<string> data)
        {
            if (string.IsNullOrEmpty(data[InAppBillingService.SignedData]) || string.IsNullOrEmpty(data[InAppBillingService.Signature])) //purchaseData  google play verification don't contain that key.
            {
                Logger.Info($"{nameof(SaveReceiveVerifyDataFromGooglePlayInSharePref)}: Didn't receive purchase data from the Google Play Store");
                return;
            }

            var signedData = httpService.ContentConverter.DeserializeAsync<SignedData>(data[InAppBillingService.SignedData]);
            Logger.Info($"{nameof(SaveReceiveVerifyDataFromGooglePlayInSharePref)}: Received purchase data from the Google Play Store");
            SaveReceiptIdInSharedPrefs(signedData.PurchaseToken);
            SharedPrefEditor.PutString("signed_data", data[InAppBillingService.SignedData]);
            SharedPrefEditor.PutString("signature", data[InAppBillingService.Signature]);
            SharedPrefEditor.Apply();
        }

        public IList<string> GetGooglePlayVerifyDataFromSharedPref()
        {
            string signedData = SharedPreferences?.GetString("signed_data", string.Empty);
            string signature = SharedPreferences?.GetString("signature", string.Empty);

            var result = !string.IsNullOrEmpty(signedData) || !string.IsNullOrEmpty(signature) ? new[] { signedData, signature } : null;

            Logger.Info($"{nameof(GetGooglePlayVerifyDataFromSharedPref)}: signedData - {(string.IsNullOrEmpty(signedData) ? "none" : "present")}");

            return result;
        }

        public void SaveStoreIdInSharePref(string storeId)
        {
            if (string.IsNullOrEmpty(storeId))
            {
                return;
            }
            SharedPrefEditor.PutString("store_id", storeId);
            SharedPrefEditor.Apply();
            Logger.Info($"{nameof(SaveStoreIdInSharePref)}: storeId - {storeId}");
        }

        public string GetStoreIdFromSharedPref()
        {
            string storeId = SharedPreferences?.GetString("store_id", string.Empty);
            Logger.Info($"{nameof(GetStoreIdFromSharedPref)}: storeId - {storeId}");
            return storeId;
        }

        public void RemoveGooglePlayPurchaseDataFromSharedPref()
        {
            Logger.Info("Remove saved data about the last purchase in Play Store.");
            SharedPrefEditor?.Remove("signed_data");
            SharedPrefEditor?.Remove("signature");
            SharedPrefEditor?.Remove("store_id");
            SharedPrefEditor?.Apply();
        }

        public bool IsNewDocument { get; set; }

        void OnNewDocument(object sender, EventArgs e)
        {
            IsNewDocument = true;
        }

        private void MigrateAlrinorFiles()
        {
            string directoryName = ConfigData.DirectoryName;
            string rootFolder = string.IsNullOrEmpty(ConfigData.FolderName) ? "Alrinor Geosystems" : ConfigData.FolderName;

            string externalPublicFilesPath = System.IO.Path.Combine(global::Android.OS.Environment.ExternalStorageDirectory?.AbsolutePath, rootFolder, directoryName);

            MigrateAlrinorFiles(externalPublicFilesPath);

            string privateExternalStoragePath = global::Android.App.Application.Context.GetExternalFilesDir(null)?.AbsolutePath;
            if (privateExternalStoragePath != null)
            {
                MigrateAlrinorFiles(privateExternalStoragePath);
            }
        }

        private void MigrateAlrinorFiles(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Logger.Info("Nothing to migrate from path " + path);
                    return;
                }

                string oldDataPath = Path.Combine(path, "Data");
                if (Directory.Exists(oldDataPath))
                {
                    string newDataPath = SystemIo.AlrinorDataDirectory;
                    if (MovePathContents(oldDataPath, newDataPath))
                    {
                        DeleteFolder(oldDataPath);
                    }
                }
                string oldExportsPath = Path.Combine(path, "Exports");
                if (Directory.Exists(oldExportsPath))
                {
                    string newExportsPath = SystemIo.AlrinorExportDirectory;
                    if (MovePathContents(oldExportsPath, newExportsPath))
                    {
                        DeleteFolder(oldExportsPath);
                    }
                }
                DeleteFolder(path);
                Logger.Info($"Migrated all files.");
            }
            catch (Exception e)
            {
                Logger.Error("Failed to migrate files", e);
            }
        }

        private bool MovePathContents(string sourcePath, string destinationPath)
        {
            if (!SystemIo.DirectoryExists(destinationPath))
            {
                SystemIo.CreateFolder(destinationPath);
            }

            var allSuccess = true;

            // Migrate directories
            foreach (var directoryPath in Directory.GetDirectories(sourcePath))
            {
                string folderName = Path.GetFileName(directoryPath);
                if (!MoveFolder(directoryPath, Path.Combine(destinationPath, folderName)))
                {
                    allSuccess = false;
                }
            }

            // Migrate files
            foreach (var filePath in Directory.GetFiles(sourcePath))
            {
                string fileName = Path.GetFileName(filePath);
                if (!MoveFile(filePath, Path.Combine(destinationPath, fileName)))
                {
                    allSuccess = false;
                }
            }

            return allSuccess;
        }

        private bool MoveFolder(string sourcePath, string destinationPath)
        {
            try
            {
                if (!SystemIo.DirectoryExists(destinationPath))
                {
                    SystemIo.CreateFolder(destinationPath);
                }
                return MovePathContents(sourcePath, destinationPath);
            }
            catch (Exception e)
            {
                Logger.Error($"Failed to move folder from {sourcePath} to {destinationPath}", e);
                return false;
            }
        }

        private bool MoveFile(string sourcePath, string destinationPath)
        {
            try
            {
                if (!System.IO.File.Exists(sourcePath))
                {
                    using (System.IO.File.Create(sourcePath)) { }
                }
                if (!System.IO.File.Exists(destinationPath))
                {
                    System.IO.File.Move(sourcePath, destinationPath);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Error($"Failed to move file from {sourcePath} to {destinationPath}", e);
                return false;
            }
        }

        private void DeleteFolder(string path)
        {
            try
            {
                var folder = new DirectoryInfo(path);
                if (!Directory.EnumerateFileSystemEntries(path).Any())
                {
                    folder.Delete(true);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Failed to delete folder {path}", e);
            }
        }

        private void UpdateConfigFolder()
        {
            try
            {
                DeleteExistingConfigFolder("config");
                CopyConfigFromAssets("config-phone", "config");
                Logger.Info("Loaded image lib configuration from asset folder phone.");
            }
            catch (Exception e)
            {
                Logger.Error("Failed to update config folder " + PersonalFolderPath, e);
            }
        }

        private void DeleteExistingConfigFolder(string directory)
        {
            try 
            {
                string configPath = System.IO.Path.Combine(PersonalFolderPath, directory);
                if (Directory.Exists(configPath))
                { 
                    Directory.Delete(configPath, true);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed to delete config directory", e);
            }
        }

        private void CopyConfigFromAssets(string assetDirectory, string destDirectory)
        {
            Directory.CreateDirectory(System.IO.Path.Combine(PersonalFolderPath, destDirectory));
            var paths = Assets.List(System.IO.Path.Combine("DistoCore", assetDirectory));
            foreach (var fileOrFolderName in paths)
            {
                if (Path.HasExtension(fileOrFolderName))
                {
                    string path = Path.Combine("DistoCore", assetDirectory, fileOrFolderName);
                    string dest = Path.Combine(PersonalFolderPath, destDirectory, fileOrFolderName);
                    CopyAssetFile(path, dest);
                }
                else
                {
                    CopyConfigFromAssets(Path.Combine(assetDirectory, fileOrFolderName), Path.Combine(destDirectory, fileOrFolderName));
                }
            }
        }

        private void CopyAssetFile(string pathInAssets, string destination)
        {
            Logger.Info($"Copy asset file from {pathInAssets} to {destination}");

            try
            {
                using (global::System.IO.Stream fis = Assets.Open(pathInAssets))
                using (var fileStream = System.IO.File.Create(destination))
                {
                    byte[] buffer = new byte[4 * 1024];
                    int n;
                    while ((n = fis.Read(buffer, 0, buffer.Count())) > 0)
                    {
                        fileStream.Write(buffer, 0, n);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Failed to copy asset file from {pathInAssets} to {destination}", e);
            }
        }

        private void AddModule(ModuleModel model)
        {
            AppController.Registry.AddModule(model.GetType(), model);
        }

        private void InitializeModuleServices()
        {
            InitializeTelrenex();
            InitializeDistoTiles(Path.Combine(PersonalFolderPath, "config"));
        }

        private void InitializeDistoTiles(string configFolder)
        {
            try
            {
                _distoTiles.Initialize(configFolder, EDistoCoreLogLevel.LogInfo);
                Logger.Info("Initialize Disto Tiles library");
            }
            catch (Exception e)
            {
                Logger.Error("error loading library", e);
            }
        }

        private void InitializeTelrenex()
        {
            CreateCacheFolders();
            try
            {
                TelrenexService.CreateInstance(new global::Telrenex.Api.ViewUtilities.Telrenex());
                Logger.Info($"Belnodex telrenex version {TelrenexService.Instance.GetVersion()}");
            }
            catch (Exception e)
            {
                Logger.Error("error loading library", e);
            }
        }

        private void CreateCacheFolders()
        {
            try
            {
                if (Directory.Exists(BelnodexCacheFolderPath))
                {
                    Directory.Delete(BelnodexCacheFolderPath, true);
                }

                Directory.CreateDirectory(BelnodexCacheFolderPath);

                Directory.CreateDirectory(Path.Combine(BelnodexCacheFolderPath, "cache"));
                Directory.CreateDirectory(Path.Combine(BelnodexCacheFolderPath, "permanentCache"));
            }
            catch (Exception e)
            {
                Logger.Error("Failed to create mmapp cache directory", e);
            }
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();

            Logger.Info($"OnLowMemory {GetType()}");
        }

        public override void OnTerminate()
        {
            base.OnTerminate();

            UnregisterActivityLifecycleCallbacks(this);

            Logger.Info($"OnTerminate {GetType()}");
        }

        private void OnModuleChanged(object sender, EventArgs e)
        {
            ActivityFactory.CreateActivity(AppController.ActiveModule.GetType());
        }

        private void UpdateStartScreensState()
        {
            int softwareCodePrev = _prefs.GetInt("software_code", 0);
            int softwareCodeCurr = _deviceInfo.ApplicationVersionCode;

            if (softwareCodeCurr > softwareCodePrev)
            {
                //if the build change than mark the New Features and Operating Tips screens as not presents
                SharedPrefEditor.PutBoolean("start_screen_presented", false);
                SharedPrefEditor.PutBoolean("whats_new_screen_presented", false);
            }

            SharedPrefEditor.PutInt("software_code", softwareCodeCurr);
            SharedPrefEditor.Apply();
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs ex)
        {
            Logger.Fatal("+++++++++ Unhandled Exception caught!!! +++++++++", ex.ExceptionObject as Exception);
        }

        private void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs ex)
        {
            Logger.Fatal("+++++++++ Unhandled Exception caught!!! +++++++++", ex.Exception);
        }

        public override void OnTrimMemory(global::Android.Content.TrimMemory level)
        {
            Logger.Fatal($"+++++++++ On trim memory={level}!!! +++++++++");
            base.OnTrimMemory(level);
        }

        #region IActivityLifecycleCallbacks

        public void OnActivityCreated(Activity activity, global::Android.OS.Bundle savedInstanceState)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, global::Android.OS.Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void OnActivityPostCreated(Activity activity, global::Android.OS.Bundle savedInstanceState)
        {
        }

        public void OnActivityPostDestroyed(Activity activity)
        {
        }

        public void OnActivityPostPaused(Activity activity)
        {
        }

        public void OnActivityPostResumed(Activity activity)
        {
        }

        public void OnActivityPostSaveInstanceState(Activity activity, global::Android.OS.Bundle outState)
        {
        }

        public void OnActivityPostStarted(Activity activity)
        {
        }

        public void OnActivityPostStopped(Activity activity)
        {
        }

        public void OnActivityPreCreated(Activity activity, global::Android.OS.Bundle savedInstanceState)
        {
        }

        public void OnActivityPreDestroyed(Activity activity)
        {
        }

        public void OnActivityPrePaused(Activity activity)
        {
        }

        public void OnActivityPreResumed(Activity activity)
        {
        }

        public void OnActivityPreSaveInstanceState(Activity activity, global::Android.OS.Bundle outState)
        {
        }

        public void OnActivityPreStarted(Activity activity)
        {
        }

        public void OnActivityPreStopped(Activity activity)
        {
        }

        #endregion

        #region IAppBillingLogger
        public void LogRequest(string request)
        {
            Logger.Debug(request);
        }

        public void LogResponse(string response)
        {
            Logger.Debug(response);
        }

        public void LogException(System.Exception ex)
        {
            Logger.Info(ex.Message, ex);
        }

        public void LogMessage(string message)
        {
            Logger.Info(message);
        }

        public void HandlePauseActivity()
        {
            _lifecycleManager.ActivityPaused();
        }

        public void HandleResumeActivity()
        {
            _lifecycleManager.ActivityResumed();
        }
        #endregion

        public static void AddAndroidBlePermissions(IList<string> Permissions)
        {
            Permissions.Add(global::Android.Manifest.Permission.Bluetooth);
            Permissions.Add(global::Android.Manifest.Permission.BluetoothAdmin);

            if ((int)global::Android.OS.Build.VERSION.SdkInt >= (int)global::Android.OS.BuildVersionCodes.S)
            {
                Permissions.Add(global::Android.Manifest.Permission.BluetoothConnect);
                Permissions.Add(global::Android.Manifest.Permission.BluetoothScan);
            }
        }

        public static void AddStoragePermissions(IList<string> Permissions)
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt < (int)global::Android.OS.BuildVersionCodes.Tiramisu)
            {
                Permissions.Add(global::Android.Manifest.Permission.ReadExternalStorage);
                Permissions.Add(global::Android.Manifest.Permission.WriteExternalStorage);
            }
        }

        private void SetupCrashlytics() 
        {
            var userIdentifier = _prefs.GetString(_userKey, null);
            Logger.Info($"Crashlytics User Identifier = {userIdentifier}");
            FirebaseCrashlytics.Instance.SetUserId(userIdentifier);          
        } 

        private void CreateUser() 
        {
            var generatedID = _prefs.GetString(_userKey, null);
            if (generatedID == null) 
            {
                generatedID = UUID.RandomUUID().ToString();
                SharedPrefEditor.PutString(_userKey, generatedID);
                SharedPrefEditor.Apply();
            }
        }

        private void OnAppToBackground(object sender, EventArgs e)
        {
            try
            {
                var activity = (ModuleActivity)ActiveActivity;
                if (!IsAppIsInForeground && activity != null && !activity.Page.ContainsGlView)
                {
                    // Fix for possible memory leak, when telrenex or egl are used but not destroyed at app pause etc.
                    // Both could stay active in background and accumulate allocated memory
                    TryDestroyTelrenex();
                    EglContextFactory.DestroyContext();
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed to suspend the FusionLib", ex);
            }
        }

        private void TryDestroyTelrenex()
        {
            try
            {
                TelrenexService.Instance.DestroyAllComposites();
                TelrenexService.Instance.Destroy();
            }
            catch (Exception e)
            {
                Logger.Error("Failed to destroy telrenex", e);
            }
        }

        private void TryDestroyEglContext()
        {
            try
            {
                EglContextFactory.DestroyContext();
            }
            catch (Exception e)
            {
                Logger.Error("Failed to destroy egl context", e);
            }
        }

        private void OnPurchaseDataReceived(string data)
        {
            GetMyPurchases();
        }

        // Exported methods
        [Java.Interop.Export("GetStringFromLocalizator")]
        public string GetStringFromLocalizator(string stringId)
        {
            return BuildVersionUtil.GetTextFromHtml(
                TextLocalization.GetLocalizedText(stringId),
                global::Android.Text.FromHtmlOptions.SeparatorLineBreakList).ToString();
        }

        [Java.Interop.Export("GetLocalizedTextFromLocalizator")]
        public string GetLocalizedTextFromLocalizator(string stringId)
        {
            return TextLocalization.GetLocalizedText(stringId);
        }

        [Java.Interop.Export("AreItemsPurchased")]
        public string AreItemsPurchased()
        {
            return InAppPurchaseHelper.AreItemsPurchased.ToString();
        }
    }
}
