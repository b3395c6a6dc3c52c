/*
 * Assembles the main settings module. Its constructor passes a fixed name and index to the base
 * along with the progress container, then registers nine page models in the inherited Pages
 * collection, each keyed by its model type. The licensing service goes only to the overview page
 * and the sensor only to the accessories page, while the settings, localization, bitmap and
 * file-system services go to the pages that use them.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class ModuleSettingsModel : ModuleModel
    {
        /// <summary>
        /// Name handed to the base constructor as its first argument.
        /// </summary>
        private const string ModuleSettings = "Module Settings";

        /// <summary>
        /// Passed to the base constructor as its second argument, next to the name.
        /// </summary>
        private const int Index = 4;

        public ModuleSettingsModel(
            ProgressContainerModel progressContainerModel,
            ITextLocalization textLocalization,
            INumberLocalization numberLocalization,
            ISettingsService settingsService,
            IBitmapUtility bitmapUtility,
            ISystemIo systemIo,
            ILicensingService licensingService,
            IDistoSensor distoSensor)
            : base(ModuleSettings, Index, false, progressContainerModel)
        {
            // Unlike the other settings module, this one supplies a licensing service to the
            // overview page and a sensor to the accessories page, and adds general, reality
            // capture and Lantatec pages.
            Pages.Add(typeof(PageSettingsOverviewModel),
                new PageSettingsOverviewModel(textLocalization, numberLocalization, settingsService, licensingService));

            // The selection page is built without any service.
            Pages.Add(typeof(PageSettingsSelectionModel), new PageSettingsSelectionModel());

            Pages.Add(typeof(PageSettingsGeneralModel), new PageSettingsGeneralModel(settingsService));

            Pages.Add(typeof(PageSettingsUserModel),
                new PageSettingsUserModel(settingsService, bitmapUtility, systemIo));

            Pages.Add(typeof(PageSettingsDrawModel), new PageSettingsDrawModel(settingsService, textLocalization));

            Pages.Add(typeof(PageSettingsAccessoriesModel), new PageSettingsAccessoriesModel(settingsService, distoSensor));
            
            Pages.Add(typeof(PageSettingsRealityCaptureModel), new PageSettingsRealityCaptureModel(settingsService, textLocalization));

            Pages.Add(typeof(PageSettingsOnboardingModel),
                new PageSettingsOnboardingModel(settingsService));

            Pages.Add(typeof(PageSettingsLantatecModel), new PageSettingsLantatecModel(settingsService));
        }
    }
}
