/*
 * Assembles a settings module by registering page models in the inherited Pages collection, each
 * keyed by its own model type. The sketch, device, settings and progress services go to the base
 * constructor, while each page receives only the services it uses.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class ModuleJarvisSettingsModel : JarvisModuleModel
    {
        /// <summary>
        /// Passes an empty name and index 0 to the base, where the other settings module passes its
        /// name constant and index 4.
        /// </summary>
        public ModuleJarvisSettingsModel(ITextLocalization textLocalization, INumberLocalization numberLocalization,
            ISettingsService settingsService, IBitmapUtility bitmapUtility, ISystemIo systemIo,
            ISketchService sketchSetvice, IDevicesService deviceService, ProgressContainerModel progressContainerModel) : base("",
            0, false, sketchSetvice, deviceService, settingsService, progressContainerModel)
        {
            Pages.Add(typeof(PageJarvisSettingsOverviewModel),
                new PageJarvisSettingsOverviewModel(textLocalization, numberLocalization, settingsService, null));

            Pages.Add(typeof(PageSettingsSelectionModel), new PageSettingsSelectionModel());

            Pages.Add(typeof(PageSettingsUserModel),
                new PageSettingsUserModel(settingsService, bitmapUtility, systemIo));

            Pages.Add(typeof(PageSettingsDrawModel), new PageSettingsDrawModel(settingsService, textLocalization));

            // No sensor is supplied here, so the accessories page gets null where the other
            // settings module passes its sensor.
            Pages.Add(typeof(PageSettingsAccessoriesModel), new PageSettingsAccessoriesModel(settingsService, null));

            Pages.Add(typeof(PageSettingsOnboardingModel),
                new PageSettingsOnboardingModel(settingsService));

            Pages.Add(typeof(PageSettingsSoundsModel), new PageSettingsSoundsModel(settingsService));
        }
    }
}
