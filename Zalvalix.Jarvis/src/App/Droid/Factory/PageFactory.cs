/*
 * Turns a page model into a new view model of the matching type by looking up the model's runtime
 * type in a static table of constructor lambdas. The table is filled once, when the class is first
 * used, and is only read afterwards. Each lambda builds a new instance, so two pages of the same
 * type never share a view model. A page model whose type has no entry makes CreateViewModel throw,
 * and this includes a subclass of a listed type, so adding a page model means adding its row to
 * the table.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Jarvis.App.Droid.Modules.Home.StartScreens;
using Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Draw;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.OnboardingSettings;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Selection;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.User;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Modules.About.Overview;
using Zalvalix.Jarvis.Shared.Modules.Help;
using Zalvalix.Jarvis.Shared.Modules.Home;
using Zalvalix.Jarvis.Shared.Modules.Settings.Accessories;
using Zalvalix.Jarvis.Shared.Modules.Settings.Sounds;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.All;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Projects;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Sketches;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.Overview;
using Zalvalix.Service.AppController.Modules.About;
using Zalvalix.Service.AppController.Modules.Help;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.InAppPurchase;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Jarvis.App.Droid.Factory
{
    /// <summary>
    /// Creates the view model that shows a page model. The activity then hands the page model to
    /// it (SetModel) and PageViewFactory picks the fragment for the view model's type.
    /// </summary>
    public static class PageFactory
    {
        /// <summary>
        /// Static, so the one logger serves every call of this static class.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(PageFactory));

        /// <summary>
        /// Keyed by the exact runtime type of the page model.
        /// </summary>
        private static readonly Dictionary<Type, Func<PageViewModel>> ViewModels
            = new Dictionary<Type, Func<PageViewModel>>
            {
                {typeof(PageJarvisHomeModel), () => new PageHomeViewModel()},
                {typeof(PageP2PTilesModel), () => new PageP2PTilesViewModelBase()},
                {typeof(PageStartScreenModel), () => new StartScreenViewModel()},
                {typeof(PageWhatsNewModel), () => new WhatsNewScreenViewModel()},
                {typeof(PageSubscriptionMessageModel), () => new SubscriptionMessageViewModel()},
                {typeof(PageSketchOnPhotoModel), () => new PageSketchOnPhotoViewModelBase()},
                {typeof(PageSketchOnPlanModel), () => new PageSketchPlanViewModelBase()},
                {typeof(PageSmartRoomModel), () => new PageSmartRoomViewModelBase()},
                {typeof(PageJarvisP2PModel), () => new PageMeasurePlanAndFacadeViewModelBase()},
                {typeof(PageExcavationModel), () => new PageExcavationViewModelBase()},
                {typeof(PageJarvisSketch3DModel), () => new PageSketch3DViewModelBase()},
                {typeof(PageSketchP2PMeasure3DModel), () => new PageSketchP2PMeasure3DViewModelBase()},
                {typeof(PageNewSketchTilesModel), () => new PageNewSketchTilesViewModelBase()},
                {typeof(PageWorkManagerOverviewModel), () => new PageWorkManagerOverviewViewModelBase()},
                {typeof(PageWorkManagerProjectListModel), () => new PageWorkManagerProjectsListViewModelBase()},
                {typeof(PageWorkManagerProjectModel), () => new PageWorkManagerProjectViewModelBase()},
                {typeof(PageWorkManagerProjectDetailsModel), () => new PageWorkManagerProjectDetailsViewModelBase()},
                {typeof(PageWorkManagerAllListModel), () => new PageWorkManagerAllListViewModelBase()},
                {typeof(PageJarvisWorkManagerSketchesListModel), () => new PageWorkManagerSketchesListViewModelBase()},
                {typeof(PageWorkManagerSketchOnPhotoListModel), () => new PageWorkManagerSketchOnPhotoListViewModelBase()},
                {typeof(PageDevicesOverviewModel), () => new PageDevicesOverviewViewModel()},
                {typeof(PageDeviceInfoModel), () => new PageDeviceInfoViewModel()},
                {typeof(PageJarvisSettingsOverviewModel), () => new PageSettingsOverviewViewModel()},
                {typeof(PageSettingsSelectionModel), () => new PageSettingsSelectionViewModel()},
                {typeof(PageSettingsUserModel), () => new PageSettingsUserViewModel()},
                {typeof(PageSettingsAccessoriesModel), () => new PageSettingsAccessoriesViewModelBase()},
                {typeof(PageSettingsDrawModel), () => new PageSettingsDrawViewModel()},
                {typeof(PageSettingsOnboardingModel), () => new PageSettingsOnboardingViewModel()},
                {typeof(PageSettingsSoundsModel), () => new PageSettingsSoundsViewModelBase()},
                {typeof(PageHelpOverviewModel), () => new PageHelpOverviewViewModelBase()},
                {typeof(PageAboutOverviewModel), () => new PageAboutOverviewViewModelBase()},
                {typeof(PageInAppPurchaseModel), () => new PageInAppPurchaseViewModel()}
            };

        /// <summary>
        /// Throws KeyNotFoundException naming the page type when no view model shows it.
        /// </summary>
        public static PageViewModel CreateViewModel(PageModel page)
        {
            // Logged before the lookup, so the log also names pages that then fail to map.
            Logger.Debug($"Creating view model for {page}");
            // Example: a PageSettingsDrawModel instance gives typeof(PageSettingsDrawModel), which
            // finds the entry that builds a PageSettingsDrawViewModel. A type derived from
            // PageSettingsDrawModel finds no entry, because the dictionary compares types exactly
            // and does not walk base classes. A null page is rejected here before GetType could be
            // called on it.
            if (page == null || !ViewModels.TryGetValue(page.GetType(), out var create))
            {
                // The same exception covers both a null page and an unmapped type, so callers
                // cannot tell the two apart by exception type.
                throw new KeyNotFoundException("Could not find a view model for page model of type: " + page?.GetType());
            }

            // Each call runs the lambda again and returns a new object, never a cached one.
            return create();
        }
    }
}
