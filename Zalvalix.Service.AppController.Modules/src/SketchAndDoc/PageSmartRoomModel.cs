/*
 * Smart-room sketch page that sets up a new document when opened from the menu outside the Jarvis
 * home module, and remembers which page to return to. On leaving with an empty sketch, it removes
 * that document from the file. Measurements are added with the orientation from the last
 * AddQuaternion call, and a one-shot timer asks the connected device for P2P support.
 */
using System;
using System.Threading;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.DistoStereo;
using Zalvalix.Service.Imu;
using Zalvalix.Service.SketchAndDoc;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class PageSmartRoomModel : PageSketchSmartRoomModel
    {
        private readonly IDevicesService _devicesService;
        private readonly DataContext _dataContext;
        private readonly ICmiPersistence _cmiPersistence;

        /// <summary>
        /// Set by AddQuaternion and attached to every later measurement. Before the first call it
        /// holds the struct's default value.
        /// </summary>
        private Quaternion _quaterninon;

        private Timer _supportP2PTimer;

        public PageSmartRoomModel(IImuSensor sensor,
            ICeresSolver solver,
            ISketchService service,
            IDevicesService devicesService,
            ISettingsService settingsService,
            DataContext dataContext,
            ICmiPersistence cmiPersistence,
            ProgressContainerModel progressModel)
            : base(sensor, solver, service, progressModel, settingsService)
        {
            _devicesService = devicesService;
            _dataContext = dataContext;
            _cmiPersistence = cmiPersistence;
        }

        public IDevicesService DeviceService => _devicesService;

        public ModulePage BackModulePage { get; set; }

        /// <summary>
        /// Dereferences args and args.Sender before any check, so args must not be null.
        /// BackModulePage records the sender's module and page types before the base activation
        /// runs.
        /// </summary>
        public override void OnActivate(ActivationArgs args)
        {
            if (!(args.Sender.Module is ModuleJarvisHomeModel) && args is MenuActivationArgs)
            {
                SketchService.SetupNewSingleDocument();
                SketchService.ActiveSketch.IsReopened = false;
                SketchService.ActiveSketch.SketchType = DataModel.Common.DistoFileModel.SketchType.MeasureMultilevel3D;
            }

            BackModulePage = new ModulePage(args.Sender.Module.GetType(), args.Sender.Page.GetType());

            base.OnActivate(args);
        }

        /// <summary>
        /// An empty sketch has its active document removed from the file, but only when the file
        /// has a local path; the base deactivation runs either way.
        /// </summary>
        public override void OnDeactivate(Type newModule, Type newPage)
        {
            if (SketchService != null && SketchService.IsSketchEmpty)
            {
                if (_dataContext != null && _dataContext.File != null && _dataContext.File.LocalPath != null)
                {
                    _cmiPersistence.DeleteDocumentFromDistoFile(_dataContext.File, _dataContext.ActiveDocument.Document);
                }
            }

            base.OnDeactivate(newModule, newPage);
        }

        /// <summary>
        /// Does nothing without a connected device. Otherwise a one-shot timer calls SupportP2P
        /// once after 1000 ms on a thread-pool thread, and SupportP2P receives the callback. The
        /// field keeps the timer referenced, and a new call replaces it.
        /// </summary>
        public void SupportSmartRoomWithoutDistocom(Action<bool> callback)
        {
            if (DeviceService.HasConnectedDevice())
            {
                _supportP2PTimer = new Timer(state =>
                {
                    DeviceService.CurrentDevice.SupportP2P(callback);
                }, null, 1000, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Pairs the distance with the last quaternion stored by AddQuaternion before passing it to
        /// the controller.
        /// </summary>
        public void AddMeasurment(double distance)
        {
            var measurmentToAdd = new DistoCoreEdmMeasurement();
            measurmentToAdd.Distance = distance;
            measurmentToAdd.ImuData = _quaterninon;

            Controller.AddMeasurement(measurmentToAdd);
        }

        public void AddQuaternion(Quaternion quaternion)
        {
            _quaterninon = quaternion;
        }
    }
}
