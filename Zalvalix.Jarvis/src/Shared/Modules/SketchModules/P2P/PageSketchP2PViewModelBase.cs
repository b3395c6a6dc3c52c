/*
 * Base view model for the point-to-point sketch measuring pages. It turns model, controller and
 * device events into UI events that carry dialog view models, and it builds the default and
 * secure-station toolbars. Starting a measurement follows a fixed chain: StartP2P checks for a
 * connected device, SupportP2P asks the model whether the device can do P2P, and OnSupportCallback
 * either starts measuring or picks a "not supported" dialog. Model subscriptions are split in two:
 * SetupBinding/ReleaseBinding keep controller events for the whole binding lifetime, and
 * OnResume/OnPause attach device events only while the sketch is editable. Relocation and
 * secure-station flows run through dialogs whose button actions call back into the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.App.Droid.Utility;
using Zalvalix.Jarvis.Shared;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Onboarding;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.P2P;
using Zalvalix.Service.P2P.Utils.Enums;
using Android.Bluetooth;
using Zalvatia.Framework.Common;
using Zalvalix.Jarvis.App.Droid.Utils;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P
{
    public abstract partial class PageSketchP2PViewModelBase<TModel> : PageViewModel<TModel> where TModel : PageJarvisP2PModel
    {
        #region Const Fields

        /// <summary>
        /// Runtime permissions the page needs, filled by the static constructor. Because the class
        /// is generic, each closed type (each TModel) runs its own static constructor and owns its
        /// own list.
        /// </summary>
        public static readonly IList<string> Permissions;
        /// <summary>
        /// Device error codes compared against WrappedErrorEventArgs.Code in OnError; any code not
        /// matched there falls to the default branch, which only logs.
        /// </summary>
        private const int ErrorCodeApiError = 400;
        private const int ErrorCodeNoResponseInGivenTimeFrame = 1000;
        private const int ErrorCodeNoResponseReceived = 3502;
        private const int ErrorCodeCommandAlreadyInProgress = 10000;

        #endregion

        #region Fields

        /// <summary>
        /// Per-instance flag so the relocation onboarding dialog in StartSecureStation appears only
        /// on the first secure-station start; later starts call the model directly.
        /// </summary>
        private bool _relocationOnboardingShownOnce;

        #endregion

        #region Events

        /// <summary>
        /// Dialogs are never shown here directly: each event hands the view a ready dialog view
        /// model. Raising uses ?.Invoke, so if the view has not subscribed, the request is silently
        /// dropped.
        /// </summary>
        public event EventHandler<YesNoDialogViewModel> RequestYesNoDialog;

        /// <summary>
        /// Carries ConnectionStateChangedEventArgs.IsConnected from OnConnectionChanged, letting
        /// the view enable or disable the distance button.
        /// </summary>
        public event EventHandler<bool> DistButtonStateEvent;

        public event EventHandler RequestMessageDialog;

        public event EventHandler DeviceDisconnectedEvent;

        public event EventHandler DeviceNotConnectedEvent;

        public event EventHandler DistocomConnectedEvent;

        public event EventHandler BottomToolbarEnabledEvent;

        public event EventHandler<InfoDialogViewModel> ShowSecureStationFinishedDialog;

        public event EventHandler<InfoDialogViewModel> ShowRelocationFinishedDialog;

        public event EventHandler<MessageDialogViewModel> ShowStartRelocationDialog;

        public event EventHandler<YesNoDialogViewModel> ShowRelocationFinishedWithLowResultDialog;

        /// <summary>
        /// Raised with true by CheckForDst before the support check and with false from
        /// OnSupportCallback and ShowDeviceNeedsDst360AdaptorForP2PMessage, so the screen lock is
        /// released on every path back from the check.
        /// </summary>
        public event EventHandler<bool> ScreenDisabledWhileCheckingForDSTEvent;

        #endregion

        #region Protected Fields

        /// <summary>
        /// Matched with Contains against the API error message text, not by equality, so these
        /// markers may appear anywhere inside a longer message.
        /// </summary>
        private const string ApiErrorBusyDeviceMsg = "E201";
        private const string ApiErrorWrongMeasurementMsg1 = "255";
        private const string ApiErrorWrongMeasurementMsg2 = "E4255";

        /// <summary>
        /// Created once in the constructor, but it has no data until SetSketchViewModel passes it
        /// the model's drawing, view area, map handler, controller and settings.
        /// </summary>
        private readonly SketchP2PViewModel _sketchP2PViewModel;

        private readonly ActionButtonViewModelBase _btnDistViewModel;
        
        /// <summary>
        /// Protected so derived pages can change the area button; UpdateFunction rewrites its
        /// Selected, ImageResource and Visibility each time the controller function changes.
        /// </summary>
        protected readonly ActionButtonViewModelBase _btnAreaViewModel;

        /// <summary>
        /// Relocation toolbar state stays null until SetupDefaultToolbarItems or
        /// SetupSecureStationToolbarItems creates it; derived pages decide whether either runs.
        /// </summary>
        private IList<IToolbarItemViewModelBase> _relocationToolBarItems;

        private ToolbarImageTextItemViewModel _relocationToolbarItem;

        private ToolbarImageTextItemViewModel _startSecureLocationToolbarItem;

        private ToolbarImageTextItemViewModel _startRelocationToolbarItem;

        private ToolbarImageTextItemViewModel _cancelToolbarItem;

        /// <summary>
        /// Only assigned through BtnSecurePointViewModel; UpdateFunction checks for null so pages
        /// without a secure-point button still work.
        /// </summary>
        private ActionButtonViewModelBase _btnSecurePointViewModel;

        /// <summary>
        /// One button instance is shared by both toolbars: SetupToolbar creates it and adds it to
        /// DefaultToolbar, and SetupSecureStationToolbar adds the same object to
        /// RelocationStationToolbar.
        /// </summary>
        protected ToolbarImageTextItemViewModel UndoToolbarButton;

        protected ToolbarViewModel DefaultToolbar;

        /// <summary>
        /// Built by SetupSecureStationToolbar without a menu button; it stays null unless a derived
        /// page calls that method.
        /// </summary>
        protected ToolbarViewModel RelocationStationToolbar;

        #endregion

        #region ConstructorAndDestructor

        static PageSketchP2PViewModelBase()
        {
            // WiFi state and location permissions form the base list; the Bluetooth LE and storage
            // permissions are appended to the same list right after.
            Permissions = new List<string>
            {
                Manifest.Permission.AccessWifiState,
                Manifest.Permission.ChangeWifiState,
                Manifest.Permission.AccessFineLocation,
                Manifest.Permission.AccessCoarseLocation
            };
            // Both helpers receive the shared list and add their permissions to it, so Permissions
            // is complete once the static constructor returns.
            App.Droid.DistoApplication.AddAndroidBlePermissions(Permissions);
            App.Droid.DistoApplication.AddStoragePermissions(Permissions);
        }

        /// <summary>
        /// Model is not set yet when this runs. The button lambdas read Model only when they are
        /// invoked, which happens after SetModel has bound it.
        /// </summary>
        protected PageSketchP2PViewModelBase()
        {
            _sketchP2PViewModel = new SketchP2PViewModel();

            _btnDistViewModel = new ActionButtonViewModelBase
            {
                TextId = "sketch.p2p.dist",
                Action = sender => {
                    OnDistBtnClick(); }
            };

            // AreaBtnString is virtual and is read here during construction. A derived override
            // therefore runs before the derived constructor body, so it must not depend on
            // derived-class fields.
            _btnAreaViewModel = new ActionButtonViewModelBase
            {
                TextId = AreaBtnString,
                Action = sender => OnAreaButtonClicked()
            };

            // SetupToolbar is also virtual and called from the constructor. After it returns,
            // DefaultToolbar and UndoToolbarButton exist and DefaultToolbar is the active toolbar.
            SetupToolbar();
        }

        
        /// <summary>
        /// The controller handles the area logic; the resulting FunctionChanged event comes back
        /// through OnFunctionChanged into UpdateFunction, which refreshes the button.
        /// </summary>
        protected virtual void OnAreaButtonClicked()
        {
            SendFirebaseEventWithLocationInApp("Area");
            Model.P2PController.HandleAreaButton();
        }

        protected virtual void OnAction3DTab()
        {
            SendFirebaseEventWithLocationInApp("View_3D");
            // Navigation is refused only when both the sketch and the P2P controller are empty;
            // data in either one is enough to open the 3D page.
            if (Model.SketchService.IsSketchEmpty && Model.P2PController.IsEmpty)
            {
                ShowLocalizedToast("sketch_plan.3d.empty_sketch");
                return;
            }

            Open3DTab();
        }

        protected void Open3DTab()
        {
            AppContext.TryActivatePage(typeof(PageJarvisSketch3DModel), ActivationArgs.Empty, true);
            return;
        }

        protected virtual void OnActionSketchTab()
        {
            GoToSketch(ActivationArgs.Empty);
        }

        /// <summary>
        /// Order matters here: base.SetModel makes Model available, then the sketch view model is
        /// bound, then button states and the extra toolbar are computed from the bound model.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);

            SetSketchViewModel();

            UpdateFunction();
            EvaluateAdditionalSketchToolbar();
        }

        protected virtual void SetSketchViewModel()
        {
            SketchP2PViewModel.SetModel(
                Model.DrawingSketchModel,
                Model.ViewArea,
                Model.MapHandler,
                Model.P2PController,
                Model.SettingsService);
        }

        /// <summary>
        /// Device and measurement events are attached only for editable sketches, so a read-only
        /// sketch receives no measurements, errors or connection changes.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            
            EvaluateAdditionalSketchToolbar();

            if (Model.CanEditSketch)
            {
                Model.P2PStarted += OnP2PStarted;
                Model.ShowCanceledFromYetiDialog += ShowCanceledFromYetiDialog;
                // Each handler attached in this block is detached in OnPause under the same
                // CanEditSketch condition, which keeps repeated resume/pause cycles from stacking
                // handlers.
                Model.DevicesService.OnP2PDistocomConnectionChangedEvent += OnP2PDistocomConnectionChangedEvent;
                Model.P2PMeasurementReceived += OnP2PMeasurementReceived;
                Model.DevicesService.ConnectionStateChanged += OnConnectionChanged;
                Model.DevicesService.ErrorHandled += OnError;
                // Asks the current device, if any, to resolve its model using the SSID of the
                // network the app is on; with no device the null-conditional skips the call.
                Model.DevicesService.CurrentDevice?.GetDeviceModel(NetworkUtil.GetNetworkSSID(AppContext));

                // Recomputed on every resume because remote-control support depends on whichever
                // device is connected at that moment.
                _btnDistViewModel.Visibility = BoolToVisibility(EvaluateDistBtnBoolVisibility());

                // The back event is attached to the device that is current at resume time. OnPause
                // detaches from whatever device is current at pause time.
                if (Model.DevicesService.CurrentDevice != null)
                {
                    Model.DevicesService.CurrentDevice.DistocomP2PBackEvent += OnDistoBack;
                }
            }
        }

        /// <summary>
        /// Mirrors OnResume. It is guarded by the same CanEditSketch check so it only removes
        /// handlers that OnResume could have added.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            if (Model.CanEditSketch)
            {
                Model.ShowCanceledFromYetiDialog -= ShowCanceledFromYetiDialog;
                Model.DevicesService.OnP2PDistocomConnectionChangedEvent -= OnP2PDistocomConnectionChangedEvent;
                Model.P2PMeasurementReceived -= OnP2PMeasurementReceived;
                Model.DevicesService.ConnectionStateChanged -= OnConnectionChanged;
                Model.DevicesService.ErrorHandled -= OnError;

                if (Model.DevicesService.CurrentDevice != null)
                {
                    Model.DevicesService.CurrentDevice.DistocomP2PBackEvent -= OnDistoBack;
                }
            }
        }

        /// <summary>
        /// These controller and model events stay attached for the whole binding lifetime, even
        /// while the page is paused, unlike the device events handled in OnResume.
        /// </summary>
        public override void SetupBinding()
        {
            base.SetupBinding();

            Model.P2PController.VerifyUndoSecurePoints += OnVerifyUndoSecurePoints;
            Model.P2PController.FunctionChanged += OnFunctionChanged;
            Model.P2PController.RelocationFinished += OnRelocationFinished;
            Model.P2PController.SecureStationFinished += OnSecureStationFinished;
            Model.DataChanged += OnDataChanged;
            Model.TiltAlert += OnTiltAlert;
            Model.EncoderArm += OnEncoderArm;
            Model.PointToSnapFound += OnPointToSnapFound;
        }

        /// <summary>
        /// Handlers are removed before base.ReleaseBinding, the reverse of SetupBinding, so Model
        /// is still reachable while unsubscribing.
        /// </summary>
        public override void ReleaseBinding()
        {
            Model.P2PController.VerifyUndoSecurePoints -= OnVerifyUndoSecurePoints;
            Model.P2PController.FunctionChanged -= OnFunctionChanged;
            Model.P2PController.RelocationFinished -= OnRelocationFinished;
            Model.P2PController.SecureStationFinished -= OnSecureStationFinished;
            Model.DataChanged -= OnDataChanged;
            Model.TiltAlert -= OnTiltAlert;
            Model.EncoderArm -= OnEncoderArm;
            Model.PointToSnapFound -= OnPointToSnapFound;

            base.ReleaseBinding();
        }

        /// <summary>
        /// If the model allows navigation to newPage, leaving happens at once. Otherwise a confirm
        /// dialog is shown, and its yes button runs the same approval action.
        /// </summary>
        public override void TryLeavePage(Action onCanLeaveApprovedAction, ActivationArgs args, Type newPage)
        {
            if (Model.IsPageAllowedToNavigate(newPage, args))
            {
                onCanLeaveApprovedAction?.Invoke();
            }
            else
            {
                ShowLeavingDialog(onCanLeaveApprovedAction);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Replaced by ShowMessageDialog on every request; the view reads it when
        /// RequestMessageDialog fires.
        /// </summary>
        public MessageDialogViewModel MessageDialogViewModel { get; private set; }

        public SketchToolbarItemViewModelBase ItemSketchViewModel { get; protected set; }

        public SketchToolbarItemViewModelBase Item3DViewModel { get; protected set; }

        public SketchToolbarItemViewModelBase ItemP2PViewModel { get; protected set; }

        public virtual SketchP2PViewModel SketchP2PViewModel
        {
            get { return _sketchP2PViewModel; }
        }

        public ActionButtonViewModelBase BtnDistViewModel
        {
            get { return _btnDistViewModel; }
        }

        public ActionButtonViewModelBase BtnAreaViewModel
        {
            get { return _btnAreaViewModel; }
        }

        public IList<IToolbarItemViewModelBase> RelocationToolBarItems
        {
            get => _relocationToolBarItems;
            set => _relocationToolBarItems = value;
        }

        public ToolbarImageTextItemViewModel RelocationToolbarItem
        {
            get => _relocationToolbarItem;
            set => _relocationToolbarItem = value;
        }

        public ToolbarImageTextItemViewModel StartSecureLocationToolbarItem
        {
            get => _startSecureLocationToolbarItem;
            set => _startSecureLocationToolbarItem = value;
        }

        public ToolbarImageTextItemViewModel StartRelocationToolbarItem
        {
            get => _startRelocationToolbarItem;
            set => _startRelocationToolbarItem = value;
        }

        public ToolbarImageTextItemViewModel CancelToolbarItem
        {
            get => _cancelToolbarItem;
            set => _cancelToolbarItem = value;
        }

        public ActionButtonViewModelBase BtnSecurePointViewModel
        {
            get => _btnSecurePointViewModel;
            set => _btnSecurePointViewModel = value;
        }

        YesNoDialogViewModel _connectToDistoDialogVM;

        /// <summary>
        /// Created lazily on first access and reused afterwards. Its cancel button runs
        /// CancelAction and its other button opens the devices overview.
        /// </summary>
        public YesNoDialogViewModel ConnectDistoDialogVM
        {
            get
            {
                if (_connectToDistoDialogVM == null)
                {
                    _connectToDistoDialogVM = new YesNoDialogViewModel(CancelAction, OpenMyDevices,
                        "sketch.p2p.not_connected",
                        "sketch.p2p.please_connect_disto",
                        "common.label.cancel",
                        "dialog.button_go_to_devices")
                    {
                        Name = "NotConnectedDeviceDialog"
                    };
                }

                return _connectToDistoDialogVM;
            }
        }

        /// <summary>
        /// Starts true and is set to the inverse of a dialog switch in
        /// SwitchYesNoDialogStateChanged, so turning the switch on means the tilt dialog should not
        /// return.
        /// </summary>
        private bool _shouldShowTiltDialogAgain = true;

        public override bool ContainsGlView
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Methods

        protected abstract string GetScreenTitle();

        protected abstract void EvaluateToolbar();

        protected abstract void EvaluateButtonVisibility();

        /// <summary>
        /// Every assignment also mirrors whether an onboarding dialog is on screen into
        /// Model.HasPresentedOnboarding. Setting null clears that flag.
        /// </summary>
        protected override OnboardingDialogViewModel PresentedOnboardingDialog
        {
            get => base.PresentedOnboardingDialog;
            set
            {
                base.PresentedOnboardingDialog = value;
                Model.HasPresentedOnboarding = value != null;
            }
        }

        protected virtual string AreaBtnString
        {
            get { return "sketch.p2p.area"; }
        }

        protected bool HasDistoConnected => Model.DevicesService.HasConnectedDevice();

        /// <summary>
        /// Onboarding runs only when onboardings are enabled, this module's onboardings have not
        /// all been shown, and the sketch was not reopened.
        /// </summary>
        public bool ShouldShowOnboarding()
        {
            return Model.AreOnboardingsEnabled && !ModuleOnboardingsAlreadyShown && !Model.IsReopened;
        }

        /// <summary>
        /// Does nothing unless the sketch is editable and loaded. With a device connected it starts
        /// the asynchronous support check; without one it asks the view to report the missing
        /// connection.
        /// </summary>
        public void StartP2P()
        {
            if (Model.CanEditSketch && Model.SketchIsLoaded)
            {
                if (HasDistoConnected)
                {
                    SupportP2P();
                }
                else
                {
                    NotifyDeviceNotConnected();
                }
            }
        }

        /// <summary>
        /// Offers relocation only for an editable-by-relocation sketch reopened from the work
        /// manager, and only once. Both answers set AskedForRelocation, and yes continues into
        /// PrepareRelocation.
        /// </summary>
        public void CheckForRelocationDialog()
        {
            if (Model.IsPrevPageWorkManager && Model.CanDoRelocation && Model.IsReopened && !Model.AskedForRelocation)
            {
                Logger.Info("CheckForRelocationDialog: prepare ViewModel");
                var vm = new YesNoDialogViewModel(
                    () => {
                        Model.AskedForRelocation = true;
                    },
                    () => {
                        Model.AskedForRelocation = true;
                        PrepareRelocation();
                    },
                    "sketch.p2p.request_start_relocation.title",
                    "sketch.p2p.request_start_relocation.description",
                    "sketch.p2p.request_start_relocation.no_button",
                    "sketch.p2p.request_start_relocation.yes_button"
                );

                NotifyShowYesNoDialog(vm);
            }
        }

        public void StartBaseMode()
        {
            Model.DevicesService.StartBaseMode();
        }

        /// <summary>
        /// After starting, a fresh editable sketch with onboardings enabled advances to the next
        /// generic onboarding step.
        /// </summary>
        public void StartP2PMeasurement()
        {
            Model.StartP2P();

            if (Model.AreOnboardingsEnabled && Model.CanEditSketch && !Model.IsReopened)
            {
                GetNextOnboardingAction();
            }
        }

        /// <summary>
        /// Navigates back first, then clears both this page's and the shared navigation onboarding
        /// state, so a later visit starts without a stale dialog.
        /// </summary>
        public void GoToHome()
        {
            AppContext.TryNavigateBack();

            PresentedOnboardingDialog = null;

            NavigationOnboardingViewModel.Instance.LastTakenOnboarding = null;
        }

        public virtual void UpdateCamera()
        {
            _sketchP2PViewModel.HandleDataChanged();
        }

        protected void NotifyDeviceNotConnected()
        {
            DeviceNotConnectedEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// After the base handling, the P2P onboarding advances without the measurement flag. The
        /// bottom toolbar is re-enabled only if no onboarding dialog is left on screen.
        /// </summary>
        protected override void OnboardingPositiveBtnAction()
        {
            base.OnboardingPositiveBtnAction();
            GetNextP2POnboardingAction(false);

            if (NavigationOnboardingViewModel.Instance.PresentedOnboardingDialog == null)
            {                
                NotifyBottomToolbarEnabled();
            }
        }

        /// <summary>
        /// The distance button shows only when the model supports remote control and the sketch is
        /// editable.
        /// </summary>
        protected virtual bool EvaluateDistBtnBoolVisibility()
        {
            bool canEditSketch = Model.CanEditSketch;
            return Model.SupportRemoteControl() && canEditSketch;
        }

        /// <summary>
        /// The onboarding switch writes straight to Model.AreOnboardingsEnabled, which
        /// ShouldShowOnboarding and the measurement handlers read.
        /// </summary>
        protected override void SwitchStateChanged(bool newState)
        {
            Model.AreOnboardingsEnabled = newState;
        }

        protected void NotifyBottomToolbarEnabled()
        {
            BottomToolbarEnabledEvent?.Invoke(this, EventArgs.Empty);
        }

        protected void NotifyScreenDisabled(bool shouldLockScreen)
        {
            ScreenDisabledWhileCheckingForDSTEvent?.Invoke(this, shouldLockScreen);
        }

        /// <summary>
        /// Needs UndoToolbarButton from SetupToolbar; if it is called earlier, a null item would be
        /// added to the right side.
        /// </summary>
        protected void SetupSecureStationToolbar()
        {
            RelocationStationToolbar = new ToolbarViewModel()
            {
                ShowMenuButton = false
            };
            RelocationStationToolbar.AddRightItem(UndoToolbarButton);
            SetupSecureStationToolbarItems();
        }

        /// <summary>
        /// Syncs the area and secure-point buttons with the controller. Example: with
        /// SecurePointFunctionSelected true, the secure-point button becomes visible and selected
        /// while hideBtnArea hides the area button.
        /// </summary>
        protected virtual void UpdateFunction()
        {
            _btnAreaViewModel.Selected = Model.P2PController.AreaFunctionSelected;
            if (Model.P2PController.AreaCanFinish)
                _btnAreaViewModel.ImageResource = GetImageId("ic_area_10");
            else
                _btnAreaViewModel.ImageResource = GetImageId("ic_area_8");

            var hideBtnArea = Model.P2PController.SecurePointFunctionSelected || Model.P2PController.RelocationFunctionSelected;

            if(_btnSecurePointViewModel != null)
            {
                _btnSecurePointViewModel.Selected = Model.P2PController.SecurePointFunctionSelected;
                _btnSecurePointViewModel.Visibility = BoolToVisibility(Model.P2PController.SecurePointFunctionSelected);
            }
            _btnAreaViewModel.Visibility = BoolToVisibility(!hideBtnArea);
        }

        protected void SetDefaultToolbar()
        {
            Toolbar.SetViewModel(DefaultToolbar);
        }

        /// <summary>
        /// The extra sketch toolbar is refreshed first, then the abstract toolbar and button hooks
        /// let the derived page apply its own state on top.
        /// </summary>
        protected void UpdateUi()
        {
            EvaluateAdditionalSketchToolbar();
            EvaluateToolbar();
            EvaluateButtonVisibility();
        }

        /// <summary>
        /// Builds the default toolbar: a tools item with a draw-settings sub-item, the shared undo
        /// button and a new-sketch button, then activates it.
        /// </summary>
        protected virtual void SetupToolbar()
        {
            DefaultToolbar = new ToolbarViewModel();
            DefaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                2,
                "sketch.draw.button.tools",
                GetImageId("ic_image_edit"))
            {
                SubItems = new List<IToolbarItemViewModelBase>
                {
                    new ToolbarImageTextItemViewModel(1, "settings.draw_settings",
                        GetImageId("ic_draw_setting")) {Action = SettingsAction}
                }
            });
            UndoToolbarButton = new ToolbarImageTextItemViewModel(
                1,
                "sketch.p2p.undo",
                GetImageId("ic_undo"))
            {
                Action = () =>
                {
                    SendFirebaseEventWithLocationInApp("Undo");
                    Model.P2PController.Undo();
                }
            };
            DefaultToolbar.AddRightItem(UndoToolbarButton);
            DefaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                3,
                "sketch.draw.button.new",
                GetImageId("ic_sketch_white"))
            {
                Action = () =>
                {
                    SendFirebaseEventWithLocationInApp("New");
                    OpenNewP2PSketch();
                }
            });

            SetDefaultToolbar();
        }

        /// <summary>
        /// The P2P tab starts selected and has no action because it represents the current page;
        /// only the sketch and 3D tabs navigate.
        /// </summary>
        protected virtual void SetAdditionalSketchToolbar()
        {
            ItemP2PViewModel = new SketchToolbarItemViewModelBase
            {
                TextId = "sketch.toolbar.p2p_measure",
                Selected = true
            };

            ItemSketchViewModel = new SketchToolbarItemViewModelBase
            {
                TextId = "sketch.toolbar.sketch",
                Action = (_ => OnActionSketchTab())
            };

            Item3DViewModel = new SketchToolbarItemViewModelBase
            {
                TextId = "sketch.toolbar.3d",
                Action = (_ => OnAction3DTab())
            };
        }

        /// <summary>
        /// Precondition: SetAdditionalSketchToolbar must have created ItemP2PViewModel and
        /// Item3DViewModel. Example: an editable Facade shows the P2P tab and hides 3D; a Measure3D
        /// sketch hides P2P and shows 3D. With no Model both tabs stay visible.
        /// </summary>
        protected virtual void EvaluateAdditionalSketchToolbar()
        {
            bool showP2PToolBarBtn = true;
            bool show3DToolBarBtn = true;
            if (Model != null)
            {
                SketchType type = Model.SketchService.ActiveSketch.SketchType;

                showP2PToolBarBtn = (type == SketchType.Plan || type == SketchType.Facade || type == SketchType.Excavation) &&
                                    (Model.CanEditSketch || Model.CanDoRelocation);

                show3DToolBarBtn = type != SketchType.Facade;

                // Center items are cleared before the title is added, so repeated evaluations
                // replace the title instead of stacking copies.
                Toolbar.Toolbar.ClearCenterItems();
                var title = GetScreenTitle();
                Toolbar.Toolbar.AddCenterItem(new ToolbarTextItemViewModelBase(0, title));
            }

            ItemP2PViewModel.Visibility = BoolToVisibility(showP2PToolBarBtn);
            Item3DViewModel.Visibility = BoolToVisibility(show3DToolBarBtn);

            Toolbar.Update();
        }

        /// <summary>
        /// Returns true when the press is handled here. In secure-station or relocation mode it
        /// only cancels that mode. If the back target is neither the home nor the work-manager
        /// module, it opens the P2P tiles page. Otherwise it returns false so the native back
        /// handling runs.
        /// </summary>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            if (Model.IsInSecureStationOrRelocationMode)
            {
                Model.CancelRelocation();
            } 
            else if (Model.BackModulePage?.Module == null ||
                     (Model.BackModulePage.Module != typeof(ModuleJarvisHomeModel) &&
                      Model.BackModulePage.Module != typeof(ModuleJarvisWorkManagerModel)))
            {
                AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageP2PTilesModel), ActivationArgs.Empty);
            }
            else
            {
                return false; // call native super.onBackPressed()
            }

            return true;
        }

        /// <summary>
        /// In both variants the no button does nothing and the yes button runs the given action;
        /// CanDoRelocation only chooses which description and button texts are used.
        /// </summary>
        YesNoDialogViewModel GetCancelMeasureDialogViewModel(Action defaultBackPressAction, string titleTextId)
        {
            YesNoDialogViewModel vm;
            if (Model.CanDoRelocation)
            {
                vm = new YesNoDialogViewModel(
                        noAction: () => { },
                        yesAction: defaultBackPressAction,
                        titleTextId: titleTextId,
                        descriptionTextId: "sketch.measure_3d.confirm_cancel.description",
                        noButtonTextId: "sketch.measure_3d.confirm_cancel.cancel",
                        yesButtonTextId: "sketch.measure_3d.confirm_cancel.confirm");
            }
            else
            {
                vm = new YesNoDialogViewModel(
                       noAction: () => { },
                       yesAction: defaultBackPressAction,
                       titleTextId: titleTextId,
                       descriptionTextId: "sketch.measure.confirm_cancel.description",
                       noButtonTextId: "sketch.measure.confirm_cancel.cancel",
                       yesButtonTextId: "sketch.measure.confirm_cancel.confirm");
            }

            return vm;
        }

        /// <summary>
        /// Runs on a background task. The OnlyOnFaulted continuation logs any exception, so a
        /// failed start is recorded instead of going unobserved.
        /// </summary>
        void OpenNewP2PSketch()
        {
            Task.Factory.StartNew(() =>
                {
                    // Facade and Excavation sketches reset P2P and onboarding state, so the new
                    // sketch shows its onboarding again and the bottom toolbar is re-enabled.
                    if (ActiveModule.CurrentSketchType == SketchType.Facade ||
                        ActiveModule.CurrentSketchType == SketchType.Excavation)
                    {
                        // reset previous state before loading new sketch
                        IsP2PStarted = false;
                        ModuleOnboardingsAlreadyShown = false;
                        CreateNavigationOnboardingViewModel();

                        NotifyBottomToolbarEnabled();
                    }
                    SendFirebaseEventWithLocationInApp("New");

                    // Any running relocation is cancelled before the new sketch is created.
                    // Buttons and toolbars are then refreshed for it before measuring starts.
                    Model.CancelRelocation();
                    StartNewSketch();

                    UpdateFunction();
                    UpdateUi();

                    StartP2PMeasurement();

                    _btnDistViewModel.Visibility = BoolToVisibility(EvaluateDistBtnBoolVisibility());
                }
            ).ContinueWith(t => Logger.Fatal("Could not open new sketch!", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Every received measurement plays the transfer sound. Onboarding only advances for fresh
        /// editable sketches with onboardings enabled.
        /// </summary>
        void OnP2PMeasurementReceived(object sender, EventArgs e)
        {
            if (Model.AreOnboardingsEnabled && Model.CanEditSketch && !Model.IsReopened)
            {
                GetNextP2POnboardingAction(true);
            }
            NotifyPlayInAppSound(SoundsType.MeasureTransfer);
        }

        /// <summary>
        /// Undo on a back event from the device. Both null-conditionals allow the event to arrive
        /// after the model or controller is gone.
        /// </summary>
        void OnDistoBack(object sender, EventArgs e)
        {
            Model?.P2PController?.Undo();
        }

        void OnFunctionChanged(object sender, EventArgs e)
        {
            UpdateFunction();
        }

        protected virtual void OnDataChanged(object sender, EventArgs e)
        {
            UpdateCamera();
        }

        /// <summary>
        /// Both answers pass the same snapping arguments back to the model, differing only in the
        /// accept flag.
        /// </summary>
        void OnPointToSnapFound(object sender, P2PSnappingEventArgs eventArgs)
        {
            var dialog = new YesNoDialogViewModel(
                noAction: () => { Model.HandleP2PSnapping(eventArgs, false); },
                yesAction: () => { Model.HandleP2PSnapping(eventArgs, true); },
                titleTextId: "sketch.p2p.snapping_title",
                descriptionTextId: "sketch.p2p.snapping_description",
                noButtonTextId: "general.no",
                yesButtonTextId: "general.yes");

            NotifyShowYesNoDialog(dialog);
        }

        protected void NotifyShowYesNoDialog(YesNoDialogViewModel vm)
        {
            RequestYesNoDialog?.Invoke(this, vm);
        }

        void NotifyShowStartRelocationDialog(MessageDialogViewModel messageDialogViewModel)
        {
            ShowStartRelocationDialog?.Invoke(this, messageDialogViewModel);
        }

        /// <summary>
        /// Needs RelocationStationToolbar from SetupSecureStationToolbar. Cancel goes on the left
        /// and new-sketch on the right, beside the shared undo button.
        /// </summary>
        void SetupSecureStationToolbarItems()
        {
            CancelToolbarItem = new ToolbarImageTextItemViewModel(
                0,
                "sketch.draw.button.cancel",
                GetImageId("ic_delete"))
            {
                Action = () => Model.CancelRelocation()
            };
            RelocationStationToolbar.AddLeftItem(CancelToolbarItem);

            RelocationStationToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                2,
                "sketch.p2p_measure_3d.new",
                GetImageId("ic_sketch_white"))
            {
                Action = () =>
                {
                    SendFirebaseEventWithLocationInApp("New");
                    OpenNewP2PSketch();
                }
            });
        }

        /// <summary>
        /// Skipped while AppContext is null, for example while the page is between contexts.
        /// </summary>
        void OnEncoderArm(object sender, EventArgs eventArgs)
        {
            if (AppContext != null)
            { // If Measurement page is viewModel leave page we need to wait until the PageContext is set again
                ShowMessageDialog("sketch.p2p.encoder_arm_title", "sketch.p2p.encoder_arm_message");
            }
        }

        /// <summary>
        /// When the current file has a local path and belongs to a project, it is marked as
        /// project-referenced and the new sketch opens with the project file; otherwise null
        /// arguments are passed.
        /// </summary>
        void StartNewSketch()
        {
            ActivateSketchArgs openSketchParams = null;

            if (!string.IsNullOrEmpty(Model.DistoFile.LocalPath) && Model.IsInProject)
            {
                Model.DistoFile.ReferencedByProject = Model.IsInProject;
                openSketchParams = new ActivateSketchArgs(Model.CurrentProjectFile, null);
            }

            Model.StartNewP2PSketch(openSketchParams);
        }

        void StartP2PAgain()
        {
            Model.StartP2P();
        }

        private void SwitchYesNoDialogStateChanged(bool newState)
        {
            _shouldShowTiltDialogAgain = !newState;
        }

        /// <summary>
        /// Plan sketches use the generic onboarding sequence. Other types take the next dialog from
        /// the shared navigation onboarding model.
        /// </summary>
        private void GetNextP2POnboardingAction(bool fromP2PMeasurement)
        {
            if (Model.SketchService.ActiveSketch.SketchType == SketchType.Plan)
            {
                GetNextOnboardingAction();
                return;
            }

            OnboardingDialogViewModel onboardingDialog = null;

            if (fromP2PMeasurement)
            {
                if (NavigationOnboardingViewModel.Instance.LastTakenOnboarding?.IsFirstOnboardingDialog ?? false)
                {
                    onboardingDialog = NavigationOnboardingViewModel.Instance.GetNextOnboardingViewModel();
                }
            }

            onboardingDialog = NavigationOnboardingViewModel.Instance.GetNextOnboardingViewModel();

            // A dialog is shown only while this module's onboardings are not yet done. Showing the
            // last dialog sets ModuleOnboardingsAlreadyShown, which blocks later ones.
            if (onboardingDialog != null &&
                !ModuleOnboardingsAlreadyShown)
            {
                ShowOnboardingAction?.Invoke(onboardingDialog);
                PresentedOnboardingDialog = onboardingDialog;
                ModuleOnboardingsAlreadyShown = onboardingDialog.IsLastOnboardingDialog;                
            }
            else if (NavigationOnboardingViewModel.Instance.LastTakenOnboarding?.IsLastOnboardingDialog ?? false)
            {
                // When no further dialog applies and the last one taken was the final step, it is
                // closed explicitly and the bottom toolbar becomes usable again.
                NavigationOnboardingViewModel.Instance.LastTakenOnboarding.CloseOnboarding();
                PresentedOnboardingDialog = null;
                NotifyBottomToolbarEnabled();
            }
        }

        protected void GetPreviousP2POnboardingAction()
        {
            GetPreviousOnboardingAction();
        }

        /// <summary>
        /// In secure-station or relocation mode, cancel only leaves that mode and the page stays;
        /// otherwise the page navigates back.
        /// </summary>
        private void CancelAction()
        {
            if (Model.IsInSecureStationOrRelocationMode)
            {
                Model.CancelRelocation();
                return;
            }
            AppContext.TryNavigateBack();
        }

        private void OpenMyDevices()
        {
            AppContext.TryActivateModulePage(typeof(ModuleMyDevicesModel), typeof(PageDevicesOverviewModel), new DevicesOverviewArgs(true));
        }

        /// <summary>
        /// Ignored for read-only sketches. With no connected device the click goes to the devices
        /// overview instead of measuring.
        /// </summary>
        private void OnDistBtnClick()
        {
            if (Model.CanEditSketch)
            {
                if (Model.DevicesService.HasConnectedDevice())
                {
                    Model.OnDistBtnClick();
                }
                else
                {
                    OpenMyDevices();
                }
            }
        }

        /// <summary>
        /// Locks the screen before the asynchronous support check; OnSupportCallback unlocks it
        /// when the result arrives.
        /// </summary>
        private void CheckForDst()
        {
            NotifyScreenDisabled(true);
            SupportP2P();
        }

        /// <summary>
        /// The page's P2P-started state is copied to the model before the check so the model knows
        /// whether measuring was already running. The result arrives in OnSupportCallback.
        /// </summary>
        protected void SupportP2P()
        {
            Model.IsP2PStarted = IsP2PStarted;
            Model.SupportP2P(OnSupportCallback);
        }

        /// <summary>
        /// Suppressed while this module's onboarding is still running. The positive button goes
        /// home and the negative button restarts P2P.
        /// </summary>
        private void ShowCanceledFromYetiDialog(object sender, EventArgs e)
        {           
            string title = "sketch.p2p.canceled_dialog_title";
            string message = "sketch.p2p.canceled_dialog_description";
            string positiveBtnText = "sketch.p2p.canceled_dialog_yes_btn";
            string negativeBtnText = "sketch.p2p.canceled_dialog_no_btn";

            if (!ModuleOnboardingsAlreadyShown && Model.AreOnboardingsEnabled)
            {
                return;
            }

            RequestShowYesNoDialog(title, message, positiveBtnText, negativeBtnText, GoToHome, StartP2PAgain);
        }

        private void ShowP2PNotSupportedMessage()
        {
            string title = "dialog.not_supported";
            string message = "sketch.p2p.disto_not_support_p2p";
            string yes = "dialog.button_go_to_devices";
            string no = "sketch.p2p.cancel";

            RequestShowYesNoDialog(title, message, yes, no, OpenMyDevices, GoToHome);
        }

        /// <summary>
        /// The screen is unlocked first on both outcomes; a positive result starts measuring, a
        /// negative one picks a device-specific message.
        /// </summary>
        private void OnSupportCallback(bool isSupported)
        {
            NotifyScreenDisabled(false);
            if (!isSupported)
            {
                OnDeviceNotSupported();
            }
            else
            {
                StartP2PMeasurement();
            }
        }

        /// <summary>
        /// Checked in order: IsYetiDevice gets the adaptor/setup message, IsS910OnBluetooth gets
        /// the WLAN-mode message, and every other device gets the generic not-supported dialog.
        /// </summary>
        private void OnDeviceNotSupported()
        {
            if (Model.IsYetiDevice())
            {
                ShowDeviceNeedsDst360AdaptorForP2PMessage();
            }
            else if (Model.IsS910OnBluetooth())
            {
                ShowDeviceNeedsToBeInWlanModeMessage();
            }
            else
            {
                ShowP2PNotSupportedMessage();
            }
        }

        private void ShowDeviceNeedsToBeInWlanModeMessage()
        {
            string title = "dialog.not_supported";
            string message = "sketch.p2p.disto_needs_wlan_mode";
            string yes = "dialog.button_go_to_devices";
            string no = "sketch.p2p.cancel";

            RequestShowYesNoDialog(title, message, yes, no, OpenMyDevices, GoToHome);
            NotifyPlayInAppSound(SoundsType.ErrorMessages);
        }

        /// <summary>
        /// Its OK button retries through CheckForDst. Cancel returns to the sketch tab when the
        /// previous page was sketch or 3D, otherwise it goes home. The screen is unlocked because
        /// this can appear while the support check holds the lock.
        /// </summary>
        private void ShowDeviceNeedsDst360AdaptorForP2PMessage()
        {
            string title = "dialog.need_disto_setup_title";
            string message = "dialog.need_disto_setup_description";
            string yes = "dialog.ok";
            string no = "sketch.p2p.cancel";
            Action noAction;

            if (Model.IsPrevPageSketchOr3D)
            {
                noAction = OnActionSketchTab;
            }
            else
            {
                noAction = GoToHome;
            }

            RequestShowYesNoDialog(title, message, yes, no, CheckForDst, noAction);
            NotifyScreenDisabled(false);
            NotifyPlayInAppSound(SoundsType.ErrorMessages);
        }

        protected void GoToSketch(ActivationArgs args)
        {
            SendFirebaseEventWithLocationInApp("SketchView");
            AppContext.TryActivatePage(typeof(PageSketchOnPlanModel), args, true);
        }

        /// <summary>
        /// Records that measuring began; SupportP2P later copies this flag to the model.
        /// </summary>
        void OnP2PStarted(object sender, EventArgs e)
        {
            IsP2PStarted = true;
        }

        /// <summary>
        /// A connected state is forwarded to the view. A lost connection shows the adaptor/setup
        /// dialog, whose OK button re-runs the support check.
        /// </summary>
        void OnP2PDistocomConnectionChangedEvent(object sender, DistocomConnectionEventArgs e)
        {
            if (e.IsDistocomConnected)
            {
                DistocomConnectedEvent?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                ShowDeviceNeedsDst360AdaptorForP2PMessage();
            }
        }

        /// <summary>
        /// On disconnection the device is removed from the service before the view is told. A sound
        /// plays on both transitions, and the distance button state follows IsConnected.
        /// </summary>
        void OnConnectionChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (!e.IsConnected)
            {
                Model.DevicesService.RemoveDevice(e.Device);
                DeviceDisconnectedEvent?.Invoke(this, EventArgs.Empty);
            }
            NotifyPlayInAppSound(e.IsConnected ? SoundsType.DeviceConnectionStateChanged : SoundsType.DeviceDisconnectionStateChanged);
            DistButtonStateEvent?.Invoke(this, e.IsConnected);
        }

        /// <summary>
        /// Maps device errors to dialogs. Example: Code equal to ErrorCodeApiError with a message
        /// containing ApiErrorBusyDeviceMsg shows the busy title and message with the error sound.
        /// Code 9999 is dropped without logging, and unknown codes are logged but not shown.
        /// </summary>
        void OnError(object sender, WrappedErrorEventArgs e)
        {
            var title = "sketch.p2p.error_occured";
            var message = "";
            var showError = true;
            switch (e.Code)
            {
                case ErrorCodeApiError:
                    GetErrorMessageForApiError(e.Message, out title, out message, ref showError);
                    break;
                case ErrorCodeNoResponseInGivenTimeFrame:
                    GetDeviceBusyMsg(out title, out message, false);
                    break;
                case ErrorCodeCommandAlreadyInProgress:
                    GetDeviceBusyMsg(out title, out message, true);
                    break;
                case 9999:
                    showError = false;
                    break;
                // Found by Bluetooth Method in a Disto LiDar, when bluetooth of handheld is disabled
                case ErrorCodeNoResponseReceived:
                    DisconnectDeviceIfBluetoothDisable();
                    showError = false;
                    break;
                default:
                    showError = false;
                    message = String.Format("ErrorCode = {0}, ErrorMessage = {1}", e.Code, e.Message);
                    Logger.Error(message);
                    break;
            }

            if (showError)
            {
                ShowMessageDialog(title, message);

                NotifyPlayInAppSound(SoundsType.ErrorMessages);
            }
        }

        /// <summary>
        /// A null adapter counts as disabled through ?? false. A disconnection is then fed through
        /// OnConnectionChanged so the view reacts as for a real drop, and the current device is
        /// told to disconnect.
        /// </summary>
        void DisconnectDeviceIfBluetoothDisable()
        {
            var adapter = BluetoothAdapter.DefaultAdapter;
            if (!(adapter?.IsEnabled ?? false))
            {
                OnConnectionChanged(this, new ConnectionStateChangedEventArgs(Model.DevicesService.CurrentDevice, false));
                Model.DevicesService.CurrentDevice.Disconnect();
            }
        }

        /// <summary>
        /// Starts from the generic title and the raw message. The busy marker is checked first, so
        /// a message containing both markers is treated as busy. A message with no known marker is
        /// logged and not shown.
        /// </summary>
        void GetErrorMessageForApiError(string errorMsg, out string title, out string msg, ref bool showError)
        {
            title = "sketch.p2p.error_occured";
            msg = errorMsg;

            if (errorMsg.Contains(ApiErrorBusyDeviceMsg))
            {
                GetDeviceBusyMsg(out title, out msg);
            }
            else if (errorMsg.Contains(ApiErrorWrongMeasurementMsg1) || errorMsg.Contains(ApiErrorWrongMeasurementMsg2))
            {
                title = "sketch.p2p.distance_error";
                msg = "sketch.p2p.distance_error_msg";
            }
            else
            {
                showError = false;
                Logger.Error("No specific error in GetErrorMessageForApiError -> " + errorMsg);
            }
        }

        /// <summary>
        /// The leveling text is used only when the current device model equals
        /// DeviceModelEnum.DistoXBle and no command is in progress. Example:
        /// ErrorCodeNoResponseInGivenTimeFrame passes false and can get it, while
        /// ErrorCodeCommandAlreadyInProgress passes true and always gets the generic busy text.
        /// </summary>
        void GetDeviceBusyMsg(out string title, out string msg, bool isCommandInProgress = false)
        {
            title = "sketch.p2p.disto_busy";
            if (Model.DevicesService.CurrentDevice.DeviceModel.Equals(DeviceUtil.ToDeviceModelString(DeviceModelEnum.DistoXBle)) && !isCommandInProgress)
            {
                msg = "sketch.p2p.leveling_msg";
            }
            else
            {
                msg = "sketch.p2p.device_busy_msg";
            }
        }

        /// <summary>
        /// Builds the dialog only when someone listens; without a subscriber,
        /// MessageDialogViewModel keeps its previous value.
        /// </summary>
        protected void ShowMessageDialog(string title, string message)
        {
            if (RequestMessageDialog != null)
            {
                MessageDialogViewModel = new MessageDialogViewModel(title, message, "sketch.p2p.ok");
                RequestMessageDialog(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Callers pass yes before no, while the YesNoDialogViewModel constructor takes the no
        /// action and no text first, so the arguments are reordered here.
        /// </summary>
        void RequestShowYesNoDialog(string title, string msg, string yes, string no, Action yesAction, Action noAction)
        {
            YesNoDialogViewModel vm = new YesNoDialogViewModel(noAction, yesAction, title, msg, no, yes);
            NotifyShowYesNoDialog(vm);
        }

        void SettingsAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_Text");
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSettingsModel), typeof(PageSettingsDrawModel), new SettingsDrawModalArgs());
        }

        void OnSecureStationFinished(object sender, EventArgs e)
        {
            var infoDialogViewModel = new InfoDialogViewModel(() => { }, "sketch.p2p.secure_station_finished.title", "sketch.p2p.secure_station_finished.description", GetImageId("check_ok"), "sketch.p2p.ok")
            {
                Name = "SecureStationDialog"
            };
            NotifySecureStationFinished(infoDialogViewModel);
        }


        /// <summary>
        /// Each accuracy level gets its own dialog; any other AccuracyLevel value shows nothing.
        /// </summary>
        void OnRelocationFinished(object sender, AccuracyLevel accuracy)
        {
            switch (accuracy)
            {
                case AccuracyLevel.Bad:
                    ShowRelocationBadAccuracy();
                    break;
                case AccuracyLevel.Low:
                    ShowRelocationLowAccuracy();
                    break;
                case AccuracyLevel.High:
                    ShowRelocationFinished();
                    break;
            }
        }

        void ShowRelocationBadAccuracy()
        {
            var infoDialogViewModel = new InfoDialogViewModel(() => { },
                "sketch.p2p.relocation_finished.bad.title",
                "sketch.p2p.relocation_finished.bad.description",
                 GetImageId("check_not_ok"), "sketch.p2p.ok")
            {
                Name = "RelocationBadDialog"
            };
            NotifyRelocationFinished(infoDialogViewModel);
        }

        /// <summary>
        /// Yes restarts relocation with a false argument. No keeps the result by showing the
        /// finished dialog, whose OK button finalizes it.
        /// </summary>
        void ShowRelocationLowAccuracy()
        {

            var yesNoDialogViewModel = new YesNoDialogViewModel(noAction: ShowRelocationFinished,
                                                                yesAction: () => Model.P2PController.StartRelocation(false),
                                                                titleTextId: "sketch.p2p.relocation_finished.low.title",
                                                                descriptionTextId: "sketch.p2p.relocation_finished.low.description",
                                                                noButtonTextId: "sketch.p2p.relocation_finished.low.keep_result.no_button",
                                                                yesButtonTextId: "sketch.p2p.relocation_finished.low.start_again.yes_button")
            {
                Name = "RelocationLowDialog"
            };

            NotifyRelocationFinishedWithLowResult(yesNoDialogViewModel);
        }

        /// <summary>
        /// The relocation is finalized only when the user confirms the dialog, not when it is
        /// raised.
        /// </summary>
        void ShowRelocationFinished()
        {
            var infoDialogViewModel = new InfoDialogViewModel(() => Model.P2PController.FinalizeRelocation(),
                "sketch.p2p.relocation_finished.title",
                string.Empty,
                GetImageId("check_ok"), "sketch.p2p.ok")
            {
                Name = "RelocationFinishedDialog"
            };

            NotifyRelocationFinished(infoDialogViewModel);
        }

        void NotifyRelocationFinished(InfoDialogViewModel infoDialogViewModel)
        {
            ShowRelocationFinishedDialog?.Invoke(this, infoDialogViewModel);
        }

        void NotifyRelocationFinishedWithLowResult(YesNoDialogViewModel yesNoDialogViewModel)
        {
            ShowRelocationFinishedWithLowResultDialog?.Invoke(this, yesNoDialogViewModel);
        }

        void NotifySecureStationFinished(InfoDialogViewModel infoDialogViewModel)
        {
            ShowSecureStationFinishedDialog?.Invoke(this, infoDialogViewModel);
        }

        /// <summary>
        /// Needs DefaultToolbar from SetupToolbar. It adds a relocation menu item whose two
        /// sub-items start secure-location recording and relocation.
        /// </summary>
        protected void SetupDefaultToolbarItems()
        {
            StartSecureLocationToolbarItem = new ToolbarImageTextItemViewModel(1, "sketch.p2p.relocation.secure_location", GetImageId("ic_secure_location"))
            {
                Action = StartSecureStation
            };
            StartRelocationToolbarItem = new ToolbarImageTextItemViewModel(1, "sketch.p2p.relocation.start_relocation", GetImageId("ic_relocate"))
            {
                Action = PrepareRelocation
            };
            RelocationToolBarItems = new List<IToolbarItemViewModelBase> { StartSecureLocationToolbarItem, StartRelocationToolbarItem };

            RelocationToolbarItem = new ToolbarImageTextItemViewModel(0, "sketch.p2p.relocation", GetImageId("ic_relocation"))
            {
                SubItems = RelocationToolBarItems
            };
            DefaultToolbar.AddRightItem(RelocationToolbarItem);
        }

        /// <summary>
        /// Relocation does not start right away: an info dialog appears first, and its OK button
        /// leads to VerifyDeviceAndStartRelocation.
        /// </summary>
        void PrepareRelocation()
        {
            var messageDialogViewModel = new MessageDialogViewModel("sketch.p2p.start_relocation_info.title", "sketch.p2p.start_relocation_info.description", "dialog.ok",
                VerifyDeviceAndStartRelocation)
            {
                Name = "StartRelocationDialog"
            };
            NotifyShowStartRelocationDialog(messageDialogViewModel);
        }

        /// <summary>
        /// The model enters relocation, then StartP2P runs the usual connection and support checks.
        /// Exceptions are logged as fatal and not rethrown, so the dialog callback cannot crash the
        /// UI.
        /// </summary>
        void VerifyDeviceAndStartRelocation()
        {
            try
            {
                Model.StartRelocation();
                StartP2P();
            }
            catch (Exception ex)
            {
                Logger.Fatal("Could not start relocation!", ex);
            }
        }

        /// <summary>
        /// The first call shows an onboarding dialog whose button clears it, re-enables the bottom
        /// toolbar and starts secure location. Later calls start it immediately.
        /// </summary>
        void StartSecureStation()
        {
            if (!_relocationOnboardingShownOnce)
            {
                _relocationOnboardingShownOnce = true;

                var onboardingDialogViewModel = new OnboardingDialogViewModel
                {
                    TitleTextId = "onboarding.p2p_relocation.title",
                    DescriptionTextId = "onboarding.p2p_relocation.description",
                    PositiveBtnText = "onboarding.button.lets_go",
                    ResourceImageId = GetImageId("onboarding_disto_plan_relocation"),
                    PositiveBtnAction = new Action(() =>
                    {
                        PresentedOnboardingDialog = null;
                        NotifyBottomToolbarEnabled();
                        Model.StartSecureLocation();
                    }),
                    IsLastOnboardingDialog = true,
                    CloseBtnAction = OnboardingCloseBtnAction
                };
                ShowOnboardingAction?.Invoke(onboardingDialogViewModel);
            }
            else
            {
                Model.StartSecureLocation();
            }
        }

        void OnVerifyUndoSecurePoints(object sender, EventArgs e)
        {
            AskForUndoSecurePoints();
        }

        /// <summary>
        /// The dialog title follows the sketch type. An unknown type is logged and falls back to an
        /// empty title.
        /// </summary>
        void ShowLeavingDialog(Action canLeaveAction)
        {
            string titleTextId;

            switch (Model.SketchService.ActiveSketch.SketchType)
            {
                case SketchType.Facade:
                    titleTextId = "sketch.measure.confirm_cancel.title_facade";
                    break;
                case SketchType.Plan:
                    titleTextId = "sketch.measure.confirm_cancel.title_plan";
                    break;
                case SketchType.Excavation:
                    titleTextId = "sketch.measure.confirm_cancel.title_excavation";
                    break;
                case SketchType.Measure3D:
                    titleTextId = "sketch.measure.confirm_cancel.title_measure_3d";
                    break;
                default:
                    Logger.Debug("Sketch Type is wrong: " + Model.SketchService.ActiveSketch.SketchType);
                    titleTextId = string.Empty;
                    break;
            }

            var vm = GetCancelMeasureDialogViewModel(canLeaveAction, titleTextId);

            NotifyShowYesNoDialog(vm);
        }

        /// <summary>
        /// Has the signature of a task continuation; it ignores the finished task and always
        /// resumes measurement on the model.
        /// </summary>
        void ContinueMeasurementAfterTask(Task task)
        {
            Model.ContinueMeasurement();
        }

        #endregion
    }
}
