/*
 * Maps page view model types to the fragment types that show them, and keeps the last view model
 * of each type so a fragment can fetch it after it is created. CreateFragment has to run first for
 * a given view model: it stores the instance under its runtime type, then creates the mapped
 * fragment through its parameterless constructor. GetPageViewModel and Contains then look up by
 * the exact type argument. All state is static and shared by every caller, with one view model per
 * type, and a later call for the same type replaces the earlier one.
 */
using System;
using System.Collections.Generic;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Jarvis.App.Droid.Modules.Home.StartScreens;
using Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules.Sketch3D;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SketchPlan;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.CreateNewSketch;
using Zalvatia.Framework.Logging;
using Zalvalix.Jarvis.App.Droid.Modules.About.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.Help;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Accessories;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Draw;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.OnboardingSettings;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Overview;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Selection;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.Sounds;
using Zalvalix.Jarvis.App.Droid.Modules.Settings.User;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules.P2P;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SketchOnPhoto;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SmartRoom;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List.All;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List.Projects;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List.Sketches;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.Overview;
using Zalvalix.Jarvis.Shared.Modules.About.Overview;
using Zalvalix.Jarvis.Shared.Modules.Help;
using Zalvalix.Jarvis.Shared.Modules.Home;
using Zalvalix.Jarvis.Shared.Modules.Settings.Accessories;
using Zalvalix.Jarvis.Shared.Modules.Settings.Sounds;
using PageP2PTilesViewModelBase = Zalvalix.Jarvis.Shared.Modules.Home.PageP2PTilesViewModelBase;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using PageWorkManagerAllListViewModelBase = Zalvalix.Jarvis.Shared.Modules.WorkManager.List.All.PageWorkManagerAllListViewModelBase;
using PageWorkManagerOverviewViewModelBase = Zalvalix.Jarvis.Shared.Modules.WorkManager.Overview.PageWorkManagerOverviewViewModelBase;
using Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Sketches;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Projects;

namespace Zalvalix.Jarvis.App.Droid.Factory
{
    public static class PageViewFactory
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(PageViewFactory));

        /// <summary>
        /// Holds the fragment most recently returned by CreateFragment.
        /// </summary>
        private static PageFragment _currentFragment;

        /// <summary>
        /// Keyed by each view model's exact runtime type, as written by CreateFragment.
        /// </summary>
        private static readonly Dictionary<Type, PageViewModel> PageViewModels
            = new Dictionary<Type, PageViewModel>();

        /// <summary>
        /// Lookups here use GetType(), so a view model's runtime type must equal a listed key
        /// exactly. A subclass of a listed type that is not listed itself fails with
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Type, Type> Fragments
            = new Dictionary<Type, Type>()
            {
                {typeof(PageHomeViewModel), typeof(HomeFragment)},
                {typeof(PageP2PTilesViewModelBase), typeof(P2PTileFragment)},
                {typeof(StartScreenViewModel), typeof(StartScreenFragment)},
                {typeof(WhatsNewScreenViewModel), typeof(WhatsNewScreenFragment)},
                {typeof(PageSketchOnPhotoViewModelBase), typeof(SketchOnPhotoFragment)},
                {typeof(PageSketchPlanViewModelBase), typeof(SketchOnPlanFragment)},
                {typeof(PageSmartRoomViewModelBase), typeof(SmartRoomFragment)},
                {typeof(PageMeasurePlanAndFacadeViewModelBase), typeof(MeasurePlanAndFacadeFragment)},
                {typeof(PageExcavationViewModelBase), typeof(ExcavationFragment)},
                {typeof(PageSketch3DViewModelBase), typeof(Sketch3DFragment)},
                {typeof(PageSketchP2PMeasure3DViewModelBase), typeof(SketchP2PMeasure3DFragment)},
                {typeof(PageWorkManagerOverviewViewModelBase), typeof(OverviewFragment)},
                {typeof(PageWorkManagerProjectsListViewModelBase), typeof(WorkManagerProjectsListFragment)},
                {typeof(PageWorkManagerProjectViewModelBase), typeof(WorkManagerProjectFragment)},
                {typeof(PageWorkManagerProjectDetailsViewModelBase), typeof(WorkManagerProjectDetailsFragment)},
                {typeof(PageWorkManagerAllListViewModelBase), typeof(WorkManagerAllListFragment)},
                {typeof(PageWorkManagerSketchesListViewModelBase), typeof(WorkManagerSketchesListFragment)},
                {typeof(PageWorkManagerSketchOnPhotoListViewModelBase), typeof(WorkManagerSketchOnPhotoListFragment)},
                {typeof(PageNewSketchTilesViewModelBase), typeof(NewSketchTilesFragment)},
                {typeof(PageDevicesOverviewViewModel), typeof(DevicesOverviewFragment)},
                {typeof(PageDeviceInfoViewModel), typeof(DeviceInfoFragment)},
                {typeof(PageSettingsOverviewViewModel), typeof(SettingsOverviewFragment)},
                {typeof(PageSettingsSelectionViewModel), typeof(SettingsSelectionFragment)},
                {typeof(PageSettingsUserViewModel), typeof(SettingsUserFragment)},
                {typeof(PageSettingsAccessoriesViewModelBase), typeof(SettingsAccessoriesFragment)},
                {typeof(PageSettingsDrawViewModel), typeof(SettingsDrawFragment)},
                {typeof(PageSettingsOnboardingViewModel), typeof(SettingsOnboardingFragment)},
                {typeof(PageSettingsSoundsViewModelBase), typeof(SettingsSoundsFragment)},
                {typeof(PageHelpOverviewViewModelBase), typeof(HelpVideoOverviewFragment)},
                {typeof(PageAboutOverviewViewModelBase), typeof(AboutOverviewFragment)},
                {typeof(PageInAppPurchaseViewModel),typeof(InAppPurchaseFragment)},
                {typeof(SubscriptionMessageViewModel), typeof(SubscriptionMessageFragment)}
            };

        /// <summary>
        /// Example: after CreateFragment with a PageHomeViewModel,
        /// GetPageViewModel&lt;PageHomeViewModel&gt;() returns it, while asking for one of its base
        /// types throws, because the key is the exact runtime type.
        /// </summary>
        public static TPageViewModel GetPageViewModel<TPageViewModel>()
            where TPageViewModel : PageViewModel
        {
            try
            {
                // The cast cannot fail, because every value was stored under its own runtime type,
                // which here equals TPageViewModel.
                return (TPageViewModel) PageViewModels[typeof(TPageViewModel)];
            }
            catch (KeyNotFoundException e)
            {
                // Rethrown with the requested type in the message, and the original exception is
                // kept as the inner exception.
                throw new KeyNotFoundException(
                    "Could not find key for page view model of type: " + typeof(TPageViewModel), e);
            }
        }

        /// <summary>
        /// Lets callers test for a stored view model before calling GetPageViewModel, which throws
        /// when none is stored.
        /// </summary>
        public static bool Contains<TPageViewModel>()
            where TPageViewModel : PageViewModel
        {
            return PageViewModels.ContainsKey(typeof(TPageViewModel));
        }

        public static PageFragment CreateFragment(PageViewModel viewmodel)
        {
            Logger.Debug($"Creating fragment for {viewmodel}");
            try
            {
                // Storing happens before the fragment lookup. If the type has no fragment mapping,
                // the view model stays stored even though the call throws. A null view model
                // throws NullReferenceException here.
                PageViewModels[viewmodel.GetType()] = viewmodel;
                // Activator needs a public parameterless constructor on the fragment type and
                // throws MissingMethodException without one.
                return _currentFragment = (PageFragment) Activator.CreateInstance(Fragments[viewmodel.GetType()]);
            }
            catch (KeyNotFoundException e)
            {
                throw new KeyNotFoundException(
                    "Could not find key and create fragment page view model of type: " + viewmodel.GetType(), e);
            }
        }

        public static bool CheckFragment(PageViewModel viewModel, Type fragmentType)
        {
            // Compares exact types, and throws a plain KeyNotFoundException when the view model's
            // type has no fragment mapping.
            return Fragments[viewModel.GetType()] == fragmentType;
        }
    }
}
