/*
 * Hosts the active module's pages inside one Android activity. On create and on resume it reads
 * the controller's active module, builds a view model for that module's active page and checks the
 * screen orientation. It then picks a portrait or landscape layout, rebuilds the side menu,
 * progress container and toolbar, and swaps the page fragment into its container. Menu actions
 * close the drawer and then ask AppContext to switch from a background task; the module's
 * ActivePageChanged and ActivePageReloaded events bring control back to UpdatePage on the UI
 * thread. For JarvisModuleModel modules it also runs a short device search on resume, which may
 * connect to the first device reported, and tears that search down on pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Navigation;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Progress;
using Zalvalix.Jarvis.App.Droid.Controls.SideMenu;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Factory;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Overview;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Controls.Progress;
using Zalvalix.Jarvis.Shared.Controls.SideMenu;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Service.AppController.Modules.About;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.Help;
using Zalvalix.Service.AppController.Modules.InAppPurchase;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Orientation = Android.Content.Res.Orientation;

namespace Zalvalix.Jarvis.App.Droid.Base.Activities
{
    /// <summary>
    /// Subclasses inherit all page hosting from here; TryAutoConnect checks for MyDevicesActivity
    /// and skips the device search in that subclass.
    /// </summary>
    public class ModuleActivity : BaseActivity
    {
        #region Fields

        /// <summary>
        /// Milliseconds that OnResume passes to TryAutoConnect. After this delay the posted
        /// StopFinding callback removes OnDeviceFound and stops the search.
        /// </summary>
        private const long AutoConnectTime = 2000;
        /// <summary>
        /// Replaced on every UpdatePage through SetActivePage. If SetActivePage throws, the
        /// previous value (or null on first use) stays in place.
        /// </summary>
        protected internal PageViewModel PageViewModel;
        /// <summary>
        /// Milliseconds the menu actions sleep on their background task between closing the drawer
        /// and asking AppContext to switch module or page.
        /// </summary>
        private const int DrawerCloseDelay = 250;
        /// <summary>
        /// Resource id of the layout currently set, or -1 before the first one. SetLayout checks
        /// for a value greater than zero, so no fragment is removed on the first layout.
        /// </summary>
        private int _contentLayout = -1;

        /// <summary>
        /// Looked up in SetMenuDrawer and may stay null if the current layout lacks them, which is
        /// why the menu methods test both fields before use.
        /// </summary>
        private DrawerLayout _menuDrawer;
        private NavigationView _menuNavigationView;
        /// <summary>
        /// Set only in SetActiveModule, which OnCreate calls. Every later step reads this captured
        /// module, and OnResume compares its ActivePage with the page view model's model.
        /// </summary>
        private ModuleModel _moduleModel;
        private ToolbarView _tb;

        private ProgressContainer _progressContainer;

        /// <summary>
        /// Rebuilt in SetProgressContainer for the module's ProgressContainerModel; SetToolbar also
        /// hands the page toolbar to it.
        /// </summary>
        private ProgressContainerViewModelBase _progressContainerViewModel;

        private ITextLocalization textLocalization;

        /// <summary>
        /// Type of the fragment last created in SetPage. OnResume passes it to
        /// PageViewFactory.CheckFragment to decide whether the page must be rebuilt.
        /// </summary>
        private Type _fragmentType;
        private InAppPurchaseHelper inAppPurchaseHelper = InAppPurchaseHelper.Instance();
        /// <summary>
        /// DoPageChange sets this through HasToReload. SetPage consumes and clears it, re-attaching
        /// the held fragment instead of replacing it.
        /// </summary>
        private bool _reload;

        #endregion Fields

        #region Properties

        public ModuleModel ActiveModule => _moduleModel;

        internal PageViewModel Page => PageViewModel;

        /// <summary>
        /// base.OnCreate runs first. Layout-specific content and event bindings are set up only
        /// when UpdatePage returns true, that is, when the page's orientation already matches.
        /// Otherwise UpdatePage has only requested the wanted orientation.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (AppContext.AppController == null)
            {
                // RestartApp ends the process, so the page setup below is not reached when no
                // controller exists.
                RestartApp();
            }
            try
            {
                Logger.Info("Saved instance state: " + savedInstanceState);
                SetActiveModule();
                if (UpdatePage())
                {
                    UpdateLayoutSpecificContent();
                    SetupBinding();
                }
            }
            catch (Exception ex)
            {
                Logger.Fatal("On create failed!!!!!!", ex);
                // Rethrown after logging, so a failed creation still fails the activity.
                throw;
            }
        }

        /// <summary>
        /// Starts StartupActivity as a new task, finishes this activity, then terminates the whole
        /// process with exit code 0.
        /// </summary>
        private void RestartApp()
        {
            Intent intent = new Intent(this, typeof(StartupActivity));
            intent.SetFlags(ActivityFlags.NewTask);
            StartActivity(intent);
            Finish();
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Called from OnCreate and from the ContentLayout setter after SetContentView, since the
        /// new content view holds a new progress container view.
        /// </summary>
        private void UpdateLayoutSpecificContent()
        {
            SetProgressContainer();
        }

        /// <summary>
        /// Releases the previous view model's bindings before building a new one. Repeated calls,
        /// from UpdatePage and from the ContentLayout setter, therefore leave only the latest view
        /// model bound.
        /// </summary>
        private void SetProgressContainer()
        {
            _progressContainerViewModel?.ReleaseBindings();
            _progressContainer = FindViewById<ProgressContainer>(Resource.Id.activity_progress_container);
            _progressContainerViewModel =
                new ProgressContainerViewModelBase(_moduleModel.ProgressContainerModel);
            _progressContainer.SetViewModel(_progressContainerViewModel);
        }

        /// <summary>
        /// The toolbar view may be missing, hence the null-conditional call.
        /// _progressContainerViewModel is dereferenced directly, so SetProgressContainer must have
        /// run before this method.
        /// </summary>
        private void SetToolbar()
        {
            _tb = FindViewById<ToolbarView>(Resource.Id.toolbar_view);
            _tb?.SetViewModel(this, PageViewModel.Toolbar, OpenMenuAction);
            _progressContainerViewModel.SetToolbarViewModel(PageViewModel.Toolbar);
        }

        /// <summary>
        /// Given to the toolbar as its menu callback. The soft keyboard is hidden and its 300 ms
        /// wait completes before the drawer opens.
        /// </summary>
        public async void OpenMenuAction()
        {
            if (_menuDrawer != null && _menuNavigationView != null)
            {
                await CloseKeyboard();
                _menuDrawer.OpenDrawer(_menuNavigationView);
            }
        }

        /// <summary>
        /// Rebuilds the whole menu only once a drawer exists. PurchasedItemsChanged uses it so the
        /// P2P item's EnabledPurchase follows the purchase state.
        /// </summary>
        public void UpdateMenuAction()
        {
            if (_menuDrawer != null && _menuNavigationView != null)
            {
                SetMenuDrawer();
            }
        }

        /// <summary>
        /// Acts only when the input method is accepting text, and waits 300 ms after hiding it
        /// before the returned task completes.
        /// </summary>
        private async Task CloseKeyboard()
        {
            var inputMethodManager = GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (inputMethodManager != null && inputMethodManager.IsAcceptingText)
            {
                inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
                await Task.Delay(300);
            }
        }

        /// <summary>
        /// Locking the drawer closed stops it from being swiped open; ShowDrawer unlocks it again.
        /// Both methods assume the toolbar and drawer have already been found.
        /// </summary>
        public void HideToolbarAndDrawer()
        {
            _tb.HideMenuItems();
            _menuDrawer.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
        }

        public void ShowDrawer()
        {
            _menuDrawer.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
        }

        /// <summary>
        /// Closes only a visible drawer, so menu actions that call this while the drawer is already
        /// shut do nothing here.
        /// </summary>
        public void CloseMenuAction()
        {
            if (_menuDrawer != null && _menuNavigationView != null && IsVisibleDrawer())
            {
                _menuDrawer.CloseDrawer(_menuNavigationView);
            }
        }

        private bool IsVisibleDrawer()
        {
            return _menuDrawer.IsDrawerVisible(_menuNavigationView);
        }

        /// <summary>
        /// Builds the full item list anew on each call from AppConfig flags and localized texts, in
        /// this order: home, optional sketch items, P2P, smart room, work manager, divider, my
        /// devices, optional purchases, divider, settings, optional help, about. Each item's Action
        /// routes through ChangeModulePage or ChangeModule.
        /// </summary>
        private void SetMenuDrawer()
        {
            var config = AppConfigManager.AppConfig.ConfigData;
            _menuDrawer = FindViewById<DrawerLayout>(Resource.Id.menu_drawer_layout);
            _menuNavigationView = FindViewById<NavigationView>(Resource.Id.navMenu);
            if (_menuDrawer != null && _menuNavigationView != null)
            {
                _menuNavigationView.FindViewById<ImageButton>(Resource.Id.back_arrow_imageButton).Click +=
                    (sender, args) => { CloseMenuAction(); };
            }

            textLocalization = AppContext.TextLocalization;
            IList<MenuItem> menuList = new List<MenuItem>();
            var homeItem = new MenuItem()
            {
                TextId = textLocalization.GetLocalizedText("menu.home"),
                ImageId = Resource.Drawable.home_side_menu_ic,
                Action = () =>
                {
                    LogFirebaseEvent("SideMenu_Home");
                    ChangeModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel));
                }
            };
            menuList.Add(homeItem);
            if (config.IsSketchOnPhotoVisible)
            {
                menuList.Add(new MenuSubItem()
                {
                    TextId = textLocalization.GetLocalizedText("menu.sketch_on_photo"),
                    ImageId = Resource.Drawable.sketch_on_photo_side_menu_ic,
                    EnabledPurchase = false,
                    Action = () =>
                    {
                        LogFirebaseEvent("SideMenu_SketchOnPhoto");
                        ChangeModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPhotoModel),
                            SketchType.SketchOnPhoto);
                    }
                });
            }

            if (config.IsSketchPlanVisible)
            {
                menuList.Add(new MenuSubItem()
                {
                    TextId = textLocalization.GetLocalizedText("menu.sketch_on_grid"),
                    ImageId = Resource.Drawable.grid_side_menu_ic,
                    EnabledPurchase = false,
                    Action = () =>
                    {
                        LogFirebaseEvent("SideMenu_SketchPlan");
                        ChangeModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPlanModel),
                            SketchType.SketchOnPlan);
                    }
                });
            }

            // The P2P item appears when any one of the plan, facade or excavation measure flags is
            // set. EnabledPurchase is true while the P2P feature is not yet purchased.
            if (config.IsMeasurePlanVisible || config.IsMeasureFacadeVisible || config.IsExcavationVisible)
            {
                menuList.Add(new MenuSubItem()
                {
                    TextId = textLocalization.GetLocalizedText("menu.p2p"),
                    ImageId = Resource.Drawable.p2p_side_menu_ic,
                    EnabledPurchase = !inAppPurchaseHelper.IsItemPurchised(FunctionalityEnum.P2PMeasure),
                    Action = () =>
                    {
                        // Purchase state is read again at click time, so a purchase made after the
                        // menu was built still opens the P2P tiles.
                        if (!inAppPurchaseHelper.IsItemPurchised(FunctionalityEnum.P2PMeasure))
                        {
                            // Passes plain ActivationArgs, so the MenuActivationArgs fallback in
                            // ChangeModulePage is not used for the purchase page.
                            ChangeModulePage(typeof(ModuleInAppPurchaseModel), typeof(PageInAppPurchaseModel),
                                new ActivationArgs());
                        }
                        else
                        {
                            LogFirebaseEvent("SideMenu_P2PMeasure");
                            ChangeModulePage(typeof(ModuleJarvisHomeModel), typeof(PageP2PTilesModel));
                        }
                    }
                });
            }

            if (config.IsSmartRoomVisible)
            {
                menuList.Add(new MenuSubItem()
                {
                    TextId = textLocalization.GetLocalizedText("menu.smart_room"),
                    ImageId = Resource.Drawable.smart_room_side_menu_ic,
                    EnabledPurchase = false,
                    Action = () =>
                    {
                        LogFirebaseEvent("SideMenu_SmartRoom");
                        ChangeModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSmartRoomModel), SketchType.SmartRoom);
                    },
                });
            }

            // Added for every configuration, unlike the flag-guarded items above.
            menuList.Add(
                new MenuSubItem()
                {
                    TextId = textLocalization.GetLocalizedText("menu.work_manager"),
                    ImageId = Resource.Drawable.work_manager_side_menu_ic,
                    EnabledPurchase = false,
                    Action = () =>
                    {
                        LogFirebaseEvent("SideMenu_WorkManager");
                        ChangeModule(typeof(ModuleJarvisWorkManagerModel));
                    },
                }
            );
            menuList.Add(new DividerItem());
            var myDevices = new MenuItem()
            {
                TextId = textLocalization.GetLocalizedText("menu.my_devices"),
                ImageId = Resource.Drawable.my_devices_side_menu_ic,
                Action = () =>
                {
                    LogFirebaseEvent("SideMenu_MyDevices");
                    ChangeModule(typeof(ModuleMyDevicesModel));
                }
            };
            menuList.Add(myDevices);
            if (config.IsPurchaseVisible)
            {
                var myPurchases = new MenuItem()
                {
                    TextId = textLocalization.GetLocalizedText("menu.my_purchases"),
                    ImageId = Resource.Drawable.shopping_side_menu_ic,
                    Action = () =>
                    {
                        LogFirebaseEvent("SideMenu_MyPurchases");
                        ChangeModule(typeof(ModuleInAppPurchaseModel));
                    }
                };
                menuList.Add(myPurchases);
            }

            menuList.Add(new DividerItem());
            var settings = new MenuItem()
            {
                TextId = textLocalization.GetLocalizedText("menu.settings"),
                ImageId = Resource.Drawable.settings_ic,
                Action = () =>
                {
                    LogFirebaseEvent("SideMenu_Settings");
                    ChangeModulePage(typeof(ModuleJarvisSettingsModel), typeof(PageJarvisSettingsOverviewModel));
                }
            };
            menuList.Add(settings);

            if (config.IsHelpVisible)
            {
                var help = new MenuItem()
                {
                    TextId = textLocalization.GetLocalizedText("menu.help"),
                    ImageId = Resource.Drawable.help_ic,
                    Action = () => { ChangeModule(typeof(ModuleJarvisHelpModel)); }
                };
                menuList.Add(help);
            }

            var about = new MenuItem()
            {
                TextId = textLocalization.GetLocalizedText("menu.about"),
                ImageId = Resource.Drawable.about_ic,
                Action = () =>
                {
                    LogFirebaseEvent("SideMenu_About");
                    ChangeModule(typeof(ModuleJarvisAboutModel));
                }
            };
            menuList.Add(about);
            // The list view and title are looked up without null checks, so the current layout
            // must contain them.
            var listData = FindViewById<ListView>(Resource.Id.menuList);
            Typeface tf = Typeface.CreateFromAsset(Assets, "Fonts/Roboto-Regular.ttf");

            var titleMenu = FindViewById<TextView>(Resource.Id.titleMenuTextView);
            titleMenu.Text = config.SideMenuTitle;
            titleMenu.Typeface = tf;
            // A new adapter replaces the old one on every rebuild, so language and purchase
            // changes show up in the list.
            var adapter = new MenuItemAdapter(menuList);
            listData.Adapter = adapter;
        }

        /// <summary>
        /// Closes the drawer, then on a thread-pool task sleeps DrawerCloseDelay before asking
        /// AppContext to activate the page. Unlike the sketch overload, it does not ask the current
        /// page whether it may be left. Missing args become MenuActivationArgs.
        /// </summary>
        private void ChangeModulePage(Type moduleType, Type pageType, ActivationArgs args = null)
        {
            CloseMenuAction();
            Task.Factory.StartNew(
                () =>
                {
                    Thread.Sleep(DrawerCloseDelay);
                    AppContext.TryActivateModulePage(moduleType, pageType, args ?? new MenuActivationArgs());
                });
        }

        /// <summary>
        /// After the delay, PageViewModel.TryLeavePage decides whether leaving is allowed, then
        /// AppContext.ExecutePermissionAware guards the target page. DoPageChange runs only if both
        /// invoke their callbacks.
        /// </summary>
        private void ChangeModulePage(Type moduleType, Type pageType, SketchType sketchType)
        {
            CloseMenuAction();
            Task.Factory.StartNew(
                () =>
                {
                    Thread.Sleep(DrawerCloseDelay);
                    PageViewModel.TryLeavePage(() =>
                        {
                            AppContext.ExecutePermissionAware(pageType, () =>
                            {
                                DoPageChange(moduleType, pageType, sketchType);
                            });
                        },
                        new MenuActivationArgs(), pageType);
                });
        }

        /// <summary>
        /// For JarvisModuleModel modules, this settles whether the sketch page must be reloaded,
        /// closes or saves the outgoing page's work, and may open a new document. Other modules go
        /// straight to TryActivateModulePage. Example: with a sketch-on-photo document open,
        /// choosing SketchOnPlan has a different page type, so the old page is deactivated.
        /// HasToReload then returns false and the page is activated normally.
        /// </summary>
        private void DoPageChange(Type moduleType, Type pageType, SketchType sketchType)
        {
            ActivationArgs args = null;
            if (_moduleModel is JarvisModuleModel jarvisModule)
            {
                var activePageType = _moduleModel.ActivePage.GetType();
                // Nothing to do when the requested sketch type is already open on the requested
                // page.
                if (jarvisModule.HasActiveDocument &&
                    jarvisModule.CurrentSketchType == sketchType &&
                    activePageType == pageType)
                {
                    return;
                }

                // Evaluated before LoadNewSketchAndDoc, because HasToReload reads
                // CurrentSketchType, which loading a new document may change.
                _reload = HasToReload(jarvisModule, sketchType);
                // Deactivation happens only on a page-type change. The two branches below cover a
                // kept page type: the P2P page finishes its controller and saves to recents, and a
                // sketch page changing type stores its preview and recents.
                if (activePageType != pageType)
                {
                    ActiveModule.ActivePage.OnDeactivate(ActiveModule.GetType(), pageType);
                }
                else if (activePageType == typeof(PageJarvisP2PModel))
                {
                    ((PageJarvisP2PModel) ActiveModule.ActivePage).P2PController.Done();
                    ((PageJarvisP2PModel) ActiveModule.ActivePage).SaveP2PSketchToRecents();
                }
                else if (jarvisModule.CurrentSketchType != sketchType)
                {
                    ((PageJarvisSketchModel) ActiveModule.ActivePage)?.TryStorePreview();
                    ((PageJarvisSketchModel) ActiveModule.ActivePage)?.SaveRecents();
                }

                // When a new document was loaded, the page gets ActivateNewSketchArgs, and the
                // onboarding and P2P-started flags are reset for it.
                if (jarvisModule.LoadNewSketchAndDoc(sketchType))
                {
                    args = new ActivateNewSketchArgs();
                    AppContext.ModuleOnboardingsAlreadyShown = false;
                    AppContext.IsP2PStarted = false;
                }

                // Reloads the current page in place. _reload stays true so that SetPage
                // re-attaches the held fragment instead of replacing it.
                if (_reload)
                {
                    AppContext.TryReloadModulePage(pageType, args ?? new MenuActivationArgs());
                    return;
                }
            }

            AppContext.TryActivateModulePage(moduleType, pageType, args ?? new MenuActivationArgs());
        }

        /// <summary>
        /// True only when a sketch document is open in the sketch module and the switch moves
        /// between sketch types that share a page. Example: from a smart room sketch (Sr) to SketchOnPlan
        /// always reloads. From Sp to SketchOnPlan reloads only when PageSketchOnPlanModel is already
        /// active. Every other combination returns false.
        /// </summary>
        private bool HasToReload(JarvisModuleModel jarvisModule, SketchType sketchType)
        {
            if (jarvisModule.HasActiveDocument && jarvisModule is ModuleJarvisSketchModel)
            {
                // Example: with an Sp document open, asking for P3d while PageSketchOnPlanModel is
                // active fails the second clause. The result is false, and DoPageChange activates
                // the page instead of reloading it.
                return (jarvisModule.CurrentSketchType == SketchType.SmartRoom
                        && sketchType == SketchType.SketchOnPlan)
                       || (jarvisModule.CurrentSketchType == SketchType.Sp
                           && sketchType == SketchType.P3d
                           && ActiveModule.ActivePage.GetType() != typeof(PageSketchOnPlanModel)
                           && ActiveModule.ActivePage.GetType() != typeof(PageJarvisSketch3DModel))
                       || (jarvisModule.CurrentSketchType == SketchType.P3d
                           && sketchType == SketchType.Sp
                           && ActiveModule.ActivePage.GetType() != typeof(PageSketchOnPlanModel))
                       || (jarvisModule.CurrentSketchType == SketchType.Sp
                           && sketchType == SketchType.SketchOnPlan
                           && ActiveModule.ActivePage.GetType() == typeof(PageSketchOnPlanModel))
                       || (jarvisModule.CurrentSketchType == SketchType.P3d
                           && sketchType == SketchType.SketchOnPlan
                           && ActiveModule.ActivePage.GetType() == typeof(PageSketchOnPlanModel))
                       || (jarvisModule.CurrentSketchType == SketchType.Plan
                           && sketchType == SketchType.SketchOnPlan
                           && ActiveModule.ActivePage.GetType() == typeof(PageSketchOnPlanModel));
            }

            return false;
        }

        /// <summary>
        /// Same close-then-delay pattern as ChangeModulePage, but switches the whole module and
        /// leaves page choice to AppContext.
        /// </summary>
        private void ChangeModule(Type type)
        {
            CloseMenuAction();
            Task.Factory.StartNew(
                () =>
                {
                    Thread.Sleep(DrawerCloseDelay);
                    AppContext.TryActivateModule(type, new MenuActivationArgs());
                });
        }

        #endregion Methods

        #region Implementation details

        /// <summary>
        /// Current configuration orientation, not the orientation the activity has requested.
        /// </summary>
        private Orientation ScreenOrientation => Resources.Configuration.Orientation;

        /// <summary>
        /// Skips identical ids. SetContentView inflates new views, so earlier FindViewById results
        /// go stale; the progress container is rebuilt here, and UpdatePage rebuilds the menu,
        /// toolbar and page after SetLayout.
        /// </summary>
        private int ContentLayout
        {
            set
            {
                if (_contentLayout == value)
                {
                    return;
                }

                Logger.Info("Setting content layout to " + value);
                _contentLayout = value;
                SetContentView(_contentLayout);
                UpdateLayoutSpecificContent();
            }
        }

        /// <summary>
        /// When an existing layout gives way to a different one, the held fragment is removed
        /// first. Its container then belongs to the replaced view, and SetPage later finds no
        /// fragment and adds a fresh one.
        /// </summary>
        private void SetLayout()
        {
            var newLayout = EvaluateLayout();
            if (_contentLayout > 0 && _contentLayout != newLayout)
            {
                RemoveFragment();
            }

            ContentLayout = newLayout;
        }

        /// <summary>
        /// ExecutePendingTransactions finishes the removal synchronously, before the ContentLayout
        /// setter swaps the content view.
        /// </summary>
        private void RemoveFragment()
        {
            var fragment = (PageFragment) SupportFragmentManager.FindFragmentById(Resource.Id.fragment_container_view);
            if (fragment != null)
            {
                var detachTransaction = SupportFragmentManager.BeginTransaction();
                detachTransaction.Remove(fragment);
                detachTransaction.Commit();
                SupportFragmentManager.ExecutePendingTransactions();
            }
        }

        /// <summary>
        /// Works only while resumed or during creation. Reload detaches and re-attaches the held
        /// fragment, a missing or different fragment type is replaced with a fade and tagged with
        /// its type name, and a matching type is only shown. Pending transactions are then executed
        /// immediately.
        /// </summary>
        private void SetPage()
        {
            if (IsResumed || IsCreatingActivity)
            {
                Logger.Info(
                    $"Fragment manager back stack entry count: {SupportFragmentManager.BackStackEntryCount}");
                var fragment = PageViewFactory.CreateFragment(PageViewModel);
                _fragmentType = fragment.GetType();
                var holdedFragment = SupportFragmentManager.FindFragmentById(Resource.Id.fragment_container_view);

                if (_reload)
                {
                    // From API 26, detach and attach go into separate CommitNow transactions, so
                    // the detach is applied before the attach; older versions use one transaction.
                    if ((int) Build.VERSION.SdkInt >= 26)
                    {
                        var detachTransaction = SupportFragmentManager.BeginTransaction();
                        detachTransaction.Detach(holdedFragment);
                        detachTransaction.CommitNow();

                        var attachTransaction = SupportFragmentManager.BeginTransaction();
                        attachTransaction.Attach(holdedFragment);
                        attachTransaction.CommitNow();

                    }
                    else
                    {
                        var transaction = SupportFragmentManager.BeginTransaction();
                        transaction.Detach(holdedFragment);
                        transaction.Attach(holdedFragment);
                        transaction.Commit();
                    }
                    // Cleared here, so the next page change starts without reload unless
                    // DoPageChange sets it again.
                    _reload = false;
                }
                else if (holdedFragment == null || holdedFragment.GetType() != fragment.GetType())
                {
                    var transaction = SupportFragmentManager.BeginTransaction();
                    transaction.SetTransition(FragmentTransaction.TransitFragmentFade);
                    transaction.Replace(
                        Resource.Id.fragment_container_view,
                        fragment,
                        fragment.GetType()
                            .ToString());
                    transaction.Commit();
                }
                else
                {
                    // The held fragment of the same type is kept and shown; the fragment created
                    // above is not used.
                    SupportFragmentManager.BeginTransaction().Show(holdedFragment).Commit();
                }

                SupportFragmentManager.ExecutePendingTransactions();
            }
        }

        /// <summary>
        /// True when there is no view model, the page's orientation is unspecified, or it matches
        /// the current configuration. Example: a page wanting Portrait while the device is in
        /// Landscape returns false, so UpdatePage requests portrait and skips the rebuild.
        /// </summary>
        private bool CheckCorrectOrientation(PageViewModel viewModel)
        {
            if (viewModel == null)
            {
                Logger.Info("CheckCorrectOrientation: viewModel is null");
                return true;
            }

            var wishedOrientation = OrientationUtil.ConvertOrientation(viewModel.PageOrientation);
            if (wishedOrientation == Android.Content.PM.ScreenOrientation.Unspecified)
            {
                return true;
            }

            var activityOrientation = Resources.Configuration.Orientation;
            if (activityOrientation == Orientation.Landscape &&
                wishedOrientation == Android.Content.PM.ScreenOrientation.Landscape)
            {
                return true;
            }

            if (activityOrientation == Orientation.Portrait &&
                wishedOrientation == Android.Content.PM.ScreenOrientation.Portrait)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The landscape layout needs both a landscape screen and a left toolbar; a landscape
        /// screen with any other toolbar location still gets the portrait layout.
        /// </summary>
        private int EvaluateLayout()
        {
            if (ScreenOrientation == Orientation.Landscape &&
                PageViewModel.ToolbarLocation == EToolbarLocation.Left)
            {
                return Resource.Layout.ModulePageLandscape;
            }

            return Resource.Layout.ModulePagePortrait;
        }

        /// <summary>
        /// Undoes what OnResume and TryAutoConnect set up for Jarvis modules: it stops the search,
        /// removes all three device handlers and cancels the pending StopFinding callback. Repeated
        /// resume and pause cycles therefore do not stack handlers.
        /// </summary>
        protected override void OnPause()
        {
            Logger.Info($"OnPause {GetType()}");
            if (_moduleModel is JarvisModuleModel)
            {
                IDevicesService devicesService = ((JarvisModuleModel) _moduleModel).DevicesService;
                devicesService.StopFinding();
                devicesService.DeviceFound -= OnDeviceFound;
                devicesService.ConnectionStateChanged -= OnConnectionStateChanged;
                devicesService.DeviceCurrentlyConnectingEvent -= OnDeviceCurrentlyConnecting;
                StopReconnectHandler();
            }

            AppContext.HandlePauseActivity();
            base.OnPause();
        }

        /// <summary>
        /// These lifecycle overrides only add logging around their base calls.
        /// </summary>
        protected override void OnPostResume()
        {
            base.OnPostResume();
            Logger.Info($"OnPostResume {GetType()}");
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            Logger.Info($"OnPostCreate {GetType()}");
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            Logger.Info($"OnRestart {GetType()}");
        }

        protected override void OnStart()
        {
            base.OnStart();
            Logger.Info($"OnStart {GetType()}");
        }

        protected override void OnStop()
        {
            Logger.Info($"OnStop {GetType()}");
            base.OnStop();
        }

        /// <summary>
        /// When AppContext reports that this activity type no longer fits the active module, it
        /// updates the activity. Otherwise the page is rebuilt if it changed while paused, since
        /// OnActivePageChanged ignores events when not resumed, or if the fragment type no longer
        /// matches.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                Logger.Info($"OnResume {GetType()}");
                AppContext.HandleResumeActivity();
                if (!AppContext.CheckModule(GetType()))
                {
                    AppContext.UpdateActivity();
                }
                else if (PageViewModel != null)
                {
                    if (PageViewModel.PageModel != _moduleModel.ActivePage ||
                        !PageViewFactory.CheckFragment(PageViewModel, _fragmentType))
                    {
                        UpdatePage();
                    }
                }

                if (_moduleModel is JarvisModuleModel)
                {
                    ((JarvisModuleModel) _moduleModel).DevicesService.DeviceCurrentlyConnectingEvent +=
                        OnDeviceCurrentlyConnecting;
                }

                // Runs on every resume; TryAutoConnect itself decides whether a search is started.
                TryAutoConnect(AutoConnectTime);
            }
            catch (Exception ex)
            {
                Logger.Fatal("On resume failed!!!!!!", ex);
                throw;
            }
        }

        private void OnDeviceCurrentlyConnecting(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts a search only for Jarvis modules outside MyDevicesActivity, when
        /// device_auto_connect is on, a devices service exists, nothing is connected and
        /// permissions are granted. The search is stopped after `time` milliseconds unless
        /// OnDeviceFound cancels the handler first.
        /// </summary>
        public void TryAutoConnect(long time)
        {
            if (_moduleModel is JarvisModuleModel && !(this is MyDevicesActivity))
            {
                var reconnect =
                    ((JarvisModuleModel) ActiveModule).SettingsService.GetSettingBoolValue(
                        "device_auto_connect");
                var devicesService = ((JarvisModuleModel) ActiveModule).DevicesService;
                if (reconnect && devicesService != null && !devicesService.HasConnectedDevice() &&
                    CheckPermissionsGranted())
                {
                    devicesService.ConnectionStateChanged += OnConnectionStateChanged;
                    devicesService.DeviceFound += OnDeviceFound;
                    devicesService.StartFinding();
                    reconnectHandler = new Handler();
                    // The delayed callback removes only DeviceFound; ConnectionStateChanged stays
                    // subscribed until OnPause.
                    reconnectHandler.PostDelayed(() => { StopFinding(devicesService); }, time);
                }
            }
        }

        /// <summary>
        /// Checks the same permission set that the devices overview page declares.
        /// </summary>
        private bool CheckPermissionsGranted()
        {
            return AppContext.PermissionHandler.CheckPermissions(this, PageDevicesOverviewViewModel.Permissions);
        }

        /// <summary>
        /// Stops the search once a device connects. If the play-sounds setting is on, it plays the
        /// connect or disconnect sound; a null SoundsUtility skips the sound.
        /// </summary>
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            bool isConnected = e.IsConnected;
            if (isConnected)
            {
                ((JarvisModuleModel) ActiveModule).DevicesService.StopFinding();
            }

            if (AppContext.SettingsService.GetSettingBoolValue("settings.play_sounds"))
            {
                AppContext.SoundsUtility?.PlaySound(isConnected
                    ? SoundsType.DeviceConnectionStateChanged
                    : SoundsType.DeviceDisconnectionStateChanged);
            }
        }

        /// <summary>
        /// Unsubscribes before stopping, so no late DeviceFound event reaches OnDeviceFound after
        /// this point.
        /// </summary>
        private void StopFinding(IDevicesService devicesService)
        {
            devicesService.DeviceFound -= OnDeviceFound;
            devicesService.StopFinding();
        }

        private Handler reconnectHandler;

        /// <summary>
        /// RemoveCallbacksAndMessages(null) drops every pending callback on the handler, including
        /// the posted StopFinding.
        /// </summary>
        private void StopReconnectHandler()
        {
            if (reconnectHandler != null)
                reconnectHandler.RemoveCallbacksAndMessages(null);
            reconnectHandler = null;
        }

        /// <summary>
        /// Only the first reported entry is considered, and an empty list returns at once. After
        /// 500 ms on a continuation it connects if the entry is Fastest or Wifi and the phone is on
        /// the device's Wi-Fi network, or if Bluetooth is enabled.
        /// </summary>
        private void OnDeviceFound(object sender, AvailableDevicesChangedEventArgs e)
        {
            var _allEntries = e.Devices;
            if (!_allEntries.Any()) return;
            var entry = _allEntries[0];
            bool hasEntries = entry != null && entry.Device != null;
            if (entry.IsAdded && hasEntries)
            {
                Task.Delay(500).ContinueWith(t =>
                {
                    bool validDeviceForConnect = entry.ConnectionType == DeviceConnectionType.Fastest ||
                                                 entry.ConnectionType == DeviceConnectionType.Wifi;
                    var isDistoWifi = NetworkUtil.IsDistoWifiNetwork(this);
                    BluetoothAdapter btAdapter = BluetoothAdapter.DefaultAdapter;
                    // True when a default Bluetooth adapter exists and is enabled.
                    bool empty = btAdapter != null && btAdapter.IsEnabled;
                    var service = ((JarvisModuleModel) ActiveModule).DevicesService;
                    // && binds tighter than ||, so an enabled Bluetooth adapter alone allows the
                    // connection whatever the entry's connection type.
                    if (validDeviceForConnect && isDistoWifi || empty)
                    {
                        service.ConnectDevice(entry);
                        // Cancels the timed stop; OnConnectionStateChanged stops the search once
                        // the connection is reported.
                        StopReconnectHandler();
                        service.DeviceFound -= OnDeviceFound;
                    }
                });
            }
        }

        private bool IsWifiDevice(DeviceEntry entry)
        {
            return entry.ConnectionType == DeviceConnectionType.Fastest ||
                   entry.ConnectionType == DeviceConnectionType.Wifi;
        }

        /// <summary>
        /// Event bindings are released before base.OnDestroy.
        /// </summary>
        protected override void OnDestroy()
        {
            Logger.Info($"OnDestroy {GetType()}");
            ReleaseBinding();
            base.OnDestroy();
        }

        /// <summary>
        /// Leaves _moduleModel unchanged (null on first call) when there is no AppContext or
        /// controller.
        /// </summary>
        private void SetActiveModule()
        {
            if (AppContext == null || AppContext.AppController == null)
            {
                return;
            }

            _moduleModel = AppContext.AppController.ActiveModule;
        }

        /// <summary>
        /// A smart room page reuses the view model the factory already holds, if any; any other
        /// page gets a newly created one. Exceptions are swallowed after logging an event, leaving
        /// PageViewModel as it was.
        /// </summary>
        private void SetActivePage()
        {
            try
            {
                if (_moduleModel.ActivePage is PageSmartRoomModel &&
                    PageViewFactory.Contains<PageSmartRoomViewModelBase>())
                {
                    PageViewModel = PageViewFactory.GetPageViewModel<PageSmartRoomViewModelBase>();
                }
                else
                {
                    PageViewModel = PageFactory.CreateViewModel(_moduleModel.ActivePage);
                }
            }
            catch
            {
                LogFirebaseEvent("setActivePage_exception");
            }
            
        }

        /// <summary>
        /// Ignored unless resumed; OnResume compares pages to catch up on changes made while
        /// paused.
        /// </summary>
        private void OnActivePageChanged(object sender, EventArgs e)
        {
            if (IsResumed)
            {
                Logger.Debug($"On active page changed to {_moduleModel.ActivePage}");
                RunOnUiThread(() => { UpdatePage(); });
            }
        }

        /// <summary>
        /// Unlike page changes, reloads are applied even when the activity is not resumed.
        /// </summary>
        private void OnActivePageReloaded(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                Logger.Debug($"On active page reloaded to {_moduleModel.ActivePage}");
                UpdatePage();
            });
        }

        /// <summary>
        /// SetLayout runs first so later lookups find views of the current content view.
        /// SetProgressContainer must precede SetToolbar, which uses its view model, and SetPage
        /// comes last. On an orientation mismatch only the page's orientation is requested, and
        /// false is returned.
        /// </summary>
        private bool UpdatePage()
        {
            SetActivePage();
            if (CheckCorrectOrientation(PageViewModel))
            {
                PageViewModel.SetModel(_moduleModel.ActivePage);
                PageViewModel.SetupBinding();
                SetLayout();
                SetMenuDrawer();
                SetProgressContainer();
                SetToolbar();
                SetPage();
                return true;
            }

            RequestedOrientation = OrientationUtil.ConvertOrientation(PageViewModel.PageOrientation);
            return false;
        }

        /// <summary>
        /// Mirrored by ReleaseBinding. The drawer slide handler is attached only if SetMenuDrawer
        /// found a drawer.
        /// </summary>
        private void SetupBinding()
        {
            _moduleModel.ActivePageReloaded += OnActivePageReloaded;
            _moduleModel.ActivePageChanged += OnActivePageChanged;
            AppContext.TextLocalization.LanguageChanged += OnLanguageChanged;
            InAppPurchaseHelper.Instance().InAppPurchaseChanged += PurchasedItemsChanged;
            if (_menuDrawer != null)
            {
                _menuDrawer.DrawerSlide += DrawSlideNavigationView;
            }
        }

        private void ReleaseBinding()
        {
            _moduleModel.ActivePageReloaded -= OnActivePageReloaded;
            _moduleModel.ActivePageChanged -= OnActivePageChanged;
            AppContext.TextLocalization.LanguageChanged -= OnLanguageChanged;
            InAppPurchaseHelper.Instance().InAppPurchaseChanged -= PurchasedItemsChanged;
            if (_menuDrawer != null)
            {
                _menuDrawer.DrawerSlide -= DrawSlideNavigationView;
            }
        }

        /// <summary>
        /// Marshalled to the UI thread, since the menu rebuild touches views.
        /// </summary>
        public void PurchasedItemsChanged(object sender, EventArgs e)
        {
            RunOnUiThread(() => { UpdateMenuAction(); });
        }

        /// <summary>
        /// Fires during drawer movement; while the drawer is not yet fully open, the keyboard is
        /// hidden.
        /// </summary>
        private async void DrawSlideNavigationView(object sender, EventArgs e)
        {
            if (!_menuDrawer.IsDrawerOpen(_menuNavigationView))
            {
                await CloseKeyboard();
            }
        }

        /// <summary>
        /// Ignored while AppContext reports work in progress. An open drawer is closed first.
        /// Otherwise the page view model gets the press on a worker thread, with HandleBackPress
        /// passed as its callback and also used as the fallback.
        /// </summary>
        public override void OnBackPressed()
        {
            if (AppContext.IsInProgress)
            {
                return;
            }

            if (_menuDrawer != null && _menuNavigationView != null && _menuDrawer.IsDrawerOpen(_menuNavigationView))
            {
                CloseMenuAction();
            }
            else
            {
                AppContext.ExecuteOnWorkerThread(() =>
                {
                    if (!PageViewModel.HandleBackPress(HandleBackPress))
                    {
                        // not handled by the page view model
                        HandleBackPress();
                    }
                });
            }
        }

        /// <summary>
        /// Serialized on the static BackLock across all instances. It navigates back when the stack
        /// holds more than one entry and this is not the home module. Otherwise it resets the stack
        /// and shows the launcher: a stack of one, or a stack of three in the home module, both go
        /// home.
        /// </summary>
        private void HandleBackPress()
        {
            lock (BackLock)
            {
                if (AppContext.AppController.NavigationStackEntries.Count > 1 && _moduleModel.GetType() != typeof(ModuleJarvisHomeModel))
                {
                    AppContext.TryNavigateBack();
                }
                else
                {
                    AppContext.AppController.ResetNavigationStack();
                    ShowAndroidHomeScreen();
                }
            }
        }

        /// <summary>
        /// Starts the launcher's home intent on the UI thread without finishing this activity.
        /// </summary>
        private void ShowAndroidHomeScreen()
        {
            RunOnUiThread(() =>
            {
                Intent startMain = new Intent(Intent.ActionMain);
                startMain.AddCategory(Intent.CategoryHome);
                startMain.SetFlags(ActivityFlags.NewTask);
                StartActivity(startMain);
            });
        }

        private static readonly object BackLock = new object();

        /// <summary>
        /// Refreshes toolbar text and rebuilds the menu, so every label is fetched again in the new
        /// language.
        /// </summary>
        public void OnLanguageChanged(object sender, EventArgs eventArgs)
        {
            PageViewModel.Toolbar.Update();
            SetMenuDrawer();
        }

        #endregion Implementation details
    }
}
