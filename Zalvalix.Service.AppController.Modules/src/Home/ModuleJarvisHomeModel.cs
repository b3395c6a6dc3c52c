using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;

namespace Zalvalix.Service.AppController.Modules.Home
{
    /// <summary>
    /// Jarvis variant of the home module. It shares its id and index with ModuleHomeModel and also
    /// adds the P2P tiles page.
    /// </summary>
    public class ModuleJarvisHomeModel : JarvisModuleModel
    {
        private const string ModuleHome = "my_devices.module_id.my_devices";
        private const int Index = 0;

        public ModuleJarvisHomeModel(ISketchService sketchService,
            IDevicesService devicesService,
            ISettingsService settingsService,
            ProgressContainerModel progressContainerModel)
            : base(ModuleHome, Index, false, sketchService, devicesService, settingsService, progressContainerModel)
        {
            // The home page reads its start screen, what's new and license flags from settings, so
            // it is given the settings service.
            Pages.Add(typeof(PageJarvisHomeModel), new PageJarvisHomeModel(settingsService));
            Pages.Add(typeof(PageStartScreenModel), new PageStartScreenModel());
            Pages.Add(typeof(PageWhatsNewModel), new PageWhatsNewModel());
            Pages.Add(typeof(PageP2PTilesModel), new PageP2PTilesModel());
            Pages.Add(typeof(PageSubscriptionMessageModel), new PageSubscriptionMessageModel());
        }
    }
}
