using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Service.AppController.Modules.Home
{
    /// <summary>
    /// Home module with id "my_devices.module_id.my_devices" at index 0. ModuleJarvisHomeModel uses
    /// the same id and index.
    /// </summary>
    public class ModuleHomeModel : ModuleModel
    {
        private const string ModuleHome = "my_devices.module_id.my_devices";
        private const int Index = 0;

        public ModuleHomeModel(ProgressContainerModel progressModel,
            ISettingsService settingsService,
            IDistoCoreInfo coreInfo,
            ILicensingService licensingService)
            : base(ModuleHome, Index, false, progressModel)
        {
            // Only the home page needs progress, settings, core info and licensing; the other
            // pages are created without dependencies.
            Pages.Add(typeof(PageHomeModel), new PageHomeModel(progressModel, settingsService, coreInfo, licensingService));
            Pages.Add(typeof(PageStartScreenModel), new PageStartScreenModel());
            Pages.Add(typeof(PageWhatsNewModel), new PageWhatsNewModel());
            Pages.Add(typeof(PageSubscriptionMessageModel), new PageSubscriptionMessageModel());
        }
    }
}
