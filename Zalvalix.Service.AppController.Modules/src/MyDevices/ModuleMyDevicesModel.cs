/*
 * Builds the devices module from two pages that share the same device service: the overview page,
 * which also reads settings, and the device info page. Both are registered under their own types.
 * The name constant, the Index constant and false go to the base along with the sketch, device,
 * settings and progress services.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;

namespace Zalvalix.Service.AppController.Modules.MyDevices
{
    public class ModuleMyDevicesModel : JarvisModuleModel
    {
        #region Fields

        private const string Name = "my_devices.module_id.my_devices";
        private const int Index = 0;

        #endregion Fields

        #region Constructor

        public ModuleMyDevicesModel(ISketchService sketchService,
            IDevicesService devicesService,
            ISettingsService settingsService,
            ProgressContainerModel progressContainerModel) :
            base(Name, Index, false, sketchService, devicesService, settingsService,
                progressContainerModel)
        {
            Pages.Add(typeof(PageDevicesOverviewModel),
                new PageDevicesOverviewModel(devicesService, settingsService));
            Pages.Add(typeof(PageDeviceInfoModel),
                new PageDeviceInfoModel(devicesService));
        }

        #endregion Constructor
    }
}
