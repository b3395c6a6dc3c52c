namespace Zalvalix.Service.AppController.Modules.Disto
{
    using global::Zalvalix.DataModel.ApplicationManagement.ApplicationData;
    using global::Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
    using global::Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics;
    using global::Zalvalix.DataModel.ApplicationManagement.Progress;
    using global::Zalvalix.DataModel.Common.Settings;
    using global::Zalvalix.DataModel.Localization;
    using global::Zalvalix.Service.AppController.Modules.Export;
    using global::Zalvalix.Service.Disto;
    using Zalvatia.Framework.Common.Wrappers;

    /// <summary>
    /// Model for the "disto" module
    /// </summary>
    /// <seealso cref="ModuleModel" />
    public class ModuleDistoModel : ModuleModel
    {
        /// <summary>
        /// The module name identifier
        /// </summary>
        public const string ModuleNameId = "home.disto";

        /// <summary>
        /// The unique index of the module
        /// </summary>
        private const int Index = 2;

        /// <summary>
        /// Initializes an instance of <see cref="ModuleDistoModel" />.
        /// </summary>
        /// <param name="analytics">Analytics service</param>
        /// <param name="dataContext">Current application data context</param>
        /// <param name="textLocalization">Service for localizing text</param>
        /// <param name="distoSensor">Stores disto sensor</param>
        /// <param name="systemIo">Provides system io methods</param>
        /// <param name="exportManager">Provides export manager</param>
        /// <param name="progressModel">Stores progress container model</param>
        /// <param name="settingsService">Stores settings service</param>
        public ModuleDistoModel(IAnalyticsService analytics, DataContext dataContext, ITextLocalization textLocalization, IDistoSensor distoSensor, ISystemIo systemIo, IExportManager exportManager, ProgressContainerModel progressModel, ISettingsService settingsService)
            : base(ModuleNameId, Index, true, progressModel)
        {
            // One service instance is shared by both pages, so any state it keeps is common to
            // measuring and sharing.
            var distoService = new DistoService(analytics, distoSensor, systemIo, dataContext, textLocalization);
            // Pages are keyed by their model type, so each page type can be added only once per
            // module.
            Pages.Add(typeof(PageDistoModel), new PageDistoModel(distoService, progressModel, settingsService));
            Pages.Add(typeof(PageDistoShareModel), new PageDistoShareModel(distoService, exportManager));
        }
    }
}
