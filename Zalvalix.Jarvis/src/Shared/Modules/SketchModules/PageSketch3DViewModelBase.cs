/*
 * Drives a 3D sketch page. It builds a toolbar of camera presets and three sketch-mode items
 * (sketch, 3D and P2P), and it routes navigation away from the page. It never shows dialogs
 * itself: it raises ShowYesNoDialog, ShowMeasurementDialog or ShowEditMeasurementDialog with a
 * ready-built dialog view model, so a view must subscribe to those events. On the first OnResume
 * it asks the model to check the room height, and the model's ShowRoomHeightDialog event starts a
 * chain. That chain runs a yes/no question, then a list offering a device measurement or typed
 * input, then an edit dialog whose done action writes the height to every polygon and rebuilds the
 * 3D model. SetupBinding dereferences Model, so SetModel must run before it.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Validators;
using Telrenex.Api.Service.DataModel.Camera;
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.MyDevices;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules
{
    /// <summary>
    /// Model is typed as PageJarvisSketch3DModel through the generic base, so sketch service,
    /// device service and camera calls go straight to it.
    /// </summary>
    public class PageSketch3DViewModelBase : PageViewModel<PageJarvisSketch3DModel>
    {
        /// <summary>
        /// Created once in the constructor and never replaced; SetModel only re-points it at the
        /// current drawing model and style provider.
        /// </summary>
        private readonly Sketch3DViewModel _sketch3DViewModel;
        /// <summary>
        /// Built in SetAdditionalSketchToolbar before the toolbar is set up, and exposed read-only
        /// for the view to bind.
        /// </summary>
        private SketchToolbarItemViewModelBase _itemSketchViewModel;
        private SketchToolbarItemViewModelBase _item3DViewModel;
        private SketchToolbarItemViewModelBase _itemP2PViewModel;
        /// <summary>
        /// Public and writable: OnResume sets it to true before the first room height check, so the
        /// check runs once per instance unless something resets it to false.
        /// </summary>
        public bool HadShowRoomHeightDialog = false;
        /// <summary>
        /// Null until OnShowRoomHeightDialog has run; the numeric input dialog re-raises this same
        /// instance so the room height question reappears.
        /// </summary>
        private YesNoDialogViewModel _showRoomHeightDialogViewModel;

        /// <summary>
        /// All three events are raised with null-conditional invokes, so with no subscriber the
        /// dialog is silently not shown.
        /// </summary>
        public event EventHandler<YesNoDialogViewModel> ShowYesNoDialog;
        public event EventHandler<DialogListViewModel> ShowMeasurementDialog;
        public event EventHandler<DialogEditMeasurementViewModel> ShowEditMeasurementDialog;

        /// <summary>
        /// The toolbar and item actions touch Model only inside their lambdas, at click time, so
        /// building them here before any model is set is fine.
        /// </summary>
        public PageSketch3DViewModelBase()
        {
            _sketch3DViewModel = new Sketch3DViewModel();
            SetAdditionalSketchToolbar();
            SetupToolbar();
        }

        public override bool ContainsGlView => true;

        /// <summary>
        /// Always reports the back press as handled and goes to the sketch-on-plan page of the
        /// sketch module; defaultBackPressAction is never called.
        /// </summary>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPlanModel), ActivationArgs.Empty);
            return true;
        }

        public override void SetupBinding()
        {
            base.SetupBinding();
            // Subscribed after the base binding; ReleaseBinding removes the same handler, so
            // repeated bind/release cycles do not stack handlers and show the dialog twice.
            Model.ShowRoomHeightDialog += OnShowRoomHeightDialog;
        }

        public override void ReleaseBinding()
        {
            base.ReleaseBinding();
            Model.ShowRoomHeightDialog -= OnShowRoomHeightDialog;
        }

        /// <summary>
        /// Passes the camera straight to the model.
        /// </summary>
        public void SetCamera(PerspectiveCameraModel camera)
        {
            Model.SetCamera(camera);
        }

        #region viewmodel/toolbarItems

        public Sketch3DViewModel Sketch3DViewModel => _sketch3DViewModel;
        public SketchToolbarItemViewModelBase ItemSketchViewModel => _itemSketchViewModel;
        public SketchToolbarItemViewModelBase Item3DViewModel => _item3DViewModel;
        public SketchToolbarItemViewModelBase ItemP2PViewModel => _itemP2PViewModel;

        /// <summary>
        /// After the base stores the model, the sketch view model is rebound and P2P visibility is
        /// recomputed, because that visibility depends on the active sketch type and model flags.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            Sketch3DViewModel.SetModel(Model.DrawingModel, Model.StyleProvider);
            EvaluateAdditionalSketchToolbar();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Recomputed on every resume so the P2P item matches the model's state at that moment.
            EvaluateAdditionalSketchToolbar();
            // The page asks once for a missing room height when it is shown.
            if (!HadShowRoomHeightDialog)
            {
                // The flag is set before the check runs, so a second resume does not repeat the
                // check even if the first is still waiting on the dialog.
                HadShowRoomHeightDialog = true;
                Model.CheckRoomHeight();
            }
        }

        /// <summary>
        /// When the model allows the target page, the approval action runs at once; otherwise it is
        /// handed to the confirmation dialog and runs only if the user confirms.
        /// </summary>
        public override void TryLeavePage(Action onCanLeaveApprovedAction, ActivationArgs args, Type newPage)
        {
            if (Model.IsPageAllowedToNavigate(newPage))
            {
                onCanLeaveApprovedAction?.Invoke();
            }
            else
            {
                ShowLeavingDialog(onCanLeaveApprovedAction);
            }
        }

        /// <summary>
        /// Picks the dialog title by sketch type. An unknown type is logged and gets an empty title
        /// id, but the dialog is still raised.
        /// </summary>
        private void ShowLeavingDialog(Action canLeaveAction)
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
                    Logger.Debug($"Sketch Type is wrong: {Model.SketchService.ActiveSketch.SketchType.ToString()}");
                    titleTextId = string.Empty;
                    break;
            }
            var dialogViewModel = GetCancelMeasureDialogViewModel(canLeaveAction, titleTextId);

            NotifyShowYesNoDialog(dialogViewModel);
        }

        private void NotifyShowYesNoDialog(YesNoDialogViewModel vm)
        {
            ShowYesNoDialog?.Invoke(this, vm);
        }

        /// <summary>
        /// The wording set depends on RelocationPossible (measure versus measure_3d texts). In both
        /// variants the first callback is a no-op and the second runs the leave action.
        /// </summary>
        private YesNoDialogViewModel GetCancelMeasureDialogViewModel(Action defaultBackPressAction, string titleTextId)
        {
            if (!Model.RelocationPossible)
            {
                return new YesNoDialogViewModel(
                    () => { },
                    defaultBackPressAction,
                    titleTextId,
                    "sketch.measure.confirm_cancel.description",
                    "sketch.measure.confirm_cancel.cancel",
                    "sketch.measure.confirm_cancel.confirm");
            }
            else
            {
                return new YesNoDialogViewModel(
                    () => { },
                    defaultBackPressAction,
                    titleTextId,
                    "sketch.measure_3d.confirm_cancel.description",
                    "sketch.measure_3d.confirm_cancel.cancel",
                    "sketch.measure_3d.confirm_cancel.confirm");
            }
        }

        /// <summary>
        /// Stays visible while Model is null. Otherwise it requires a Plan, Facade or Excavation
        /// sketch and at least one of CanEditP2pSketch or RelocationPossible. For example,
        /// Measure3D is always hidden, and Plan with both flags false is hidden.
        /// </summary>
        private void EvaluateAdditionalSketchToolbar()
        {
            bool isVisible = true;

            if (Model != null)
            {
                SketchType sketchType = Model.SketchService.ActiveSketch.SketchType;
                isVisible = (sketchType == SketchType.Plan || sketchType == SketchType.Facade ||
                             sketchType == SketchType.Excavation) &&
                            (Model.CanEditP2pSketch || Model.RelocationPossible);
            }

            _itemP2PViewModel.Visibility = BoolToVisibility(isVisible);
        }

        /// <summary>
        /// Adds one right-hand "views" item whose four sub-items each send an analytics event and
        /// then switch the model to the home, front, side or top camera preset.
        /// </summary>
        private void SetupToolbar()
        {
            ToolbarViewModel toolbarViewModel;
            toolbarViewModel = new ToolbarViewModel() { ShowMenuButton = true };
            toolbarViewModel.AddRightItem(new ToolbarImageTextItemViewModel(
                    1,
                    "sketch.threed.views",
                    GetImageId("ic_visible"))
            {
                SubItems = new List<IToolbarItemViewModelBase>()
                        {
                        new ToolbarImageTextItemViewModel(
                        1,
                        "sketch.threed.home",
                        GetImageId("ic_view_home"))
                        {
                            Action = () =>
                            {
                                SendFirebaseEventWithLocationInApp("View_3D_HomeView");
                                Model.SetHomeView();
                            }
                        },
                        new ToolbarImageTextItemViewModel(
                        2,
                        "sketch.threed.front",
                        GetImageId("ic_view_front"))
                        {
                            Action = () =>
                            {
                                SendFirebaseEventWithLocationInApp("View_3D_FrontView");
                                Model.SetFrontView();
                            }
                        },
                        new ToolbarImageTextItemViewModel(
                        3,
                        "sketch.threed.side",
                        GetImageId("ic_view_side"))
                        {
                            Action = () =>
                            {
                                SendFirebaseEventWithLocationInApp("View_3D_SideView");
                                Model.SetSideView();
                            }
                        },
                        new ToolbarImageTextItemViewModel(
                        4,
                        "sketch.threed.top",
                        GetImageId("ic_view_top"))
                        {
                            Action = () =>
                            {
                                SendFirebaseEventWithLocationInApp("View_3D_TopView");
                                Model.SetTopView();
                            }
                        }
                    }
            });
            Toolbar.SetViewModel(toolbarViewModel);
        }

        /// <summary>
        /// The P2P item opens the excavation page for Excavation sketches and the P2P page for
        /// every other type. Like the sketch item, it activates with the model's activation args
        /// and addToStack set to false.
        /// </summary>
        private void SetAdditionalSketchToolbar()
        {
            _itemP2PViewModel = new SketchToolbarItemViewModelBase()
            {
                TextId = "sketch.toolbar.p2p_measure",
                Action = o =>
                {
                    SendFirebaseEventWithLocationInApp("View_P2P");
                    Type pageType = Model.SketchService.ActiveSketch.SketchType == SketchType.Excavation
                        ? typeof(PageExcavationModel)
                        : typeof(PageJarvisP2PModel);
                    AppContext.TryActivatePage(pageType, Model.GetActivationArgs(), addToStack: false);
                }
            };
            _itemSketchViewModel = new SketchToolbarItemViewModelBase()
            {
                TextId = "sketch.toolbar.sketch",
                Action = o =>
                {
                    SendFirebaseEventWithLocationInApp("SketchView");
                    AppContext.TryActivatePage(
                        typeof(PageSketchOnPlanModel),
                        Model.GetActivationArgs(),
                        addToStack: false);
                }
            };
            // Has no action and starts selected, because it stands for the page already shown.
            _item3DViewModel = new SketchToolbarItemViewModelBase()
            {
                TextId = "sketch.toolbar.3d",
                Selected = true
            };
        }

        /// <summary>
        /// Stores the dialog before raising it, so the numeric input dialog can re-raise exactly
        /// this question later.
        /// </summary>
        private void OnShowRoomHeightDialog(object sender, EventArgs e)
        {
            YesNoDialogViewModel viewModel = new YesNoDialogViewModel(
                () => { },
                ShowRoomHeightMeasurementDialog,
                "sketch3d.dialog.define_room_height.title",
                "sketch3d.dialog.define_room_height.description",
                "sketch3d.dialog.define_room_height.no",
                "sketch3d.dialog.define_room_height.yes");

            _showRoomHeightDialogViewModel = viewModel;
            NotifyShowRoomHeightDialog(viewModel);
        }

        /// <summary>
        /// With no connected device it opens the device overview (DevicesOverviewArgs(true))
        /// instead of a dialog and returns; the measurement dialog appears only when a device is
        /// connected.
        /// </summary>
        private void GetZalvalixMeasurement(bool shouldUseZalvalix = false)
        {
            if (!Model.DevicesService.HasConnectedDevice())
            {
                AppContext.TryActivateModulePage(
                    typeof(ModuleMyDevicesModel),
                    typeof(PageDevicesOverviewModel),
                    new DevicesOverviewArgs(true));
                return;
            }

            ShowZalvalixMeasurementDialog(shouldUseZalvalix);
        }

        /// <summary>
        /// The pattern has two alternatives: a feet-inch-fraction form such as 12'6"3/4, and a
        /// plain number of up to seven digits with an optional comma or dot part such as 2.45 or
        /// 2,45.
        /// </summary>
        private void ShowZalvalixMeasurementDialog(bool shouldUseZalvalix = false)
        {
            var editTextViewModel = new EditTextViewModelBase()
            {
                RegexPattern =
                    @"^([\d]{0,7})([']{1}[\d]{0,2})([""]{1}[\d]{0,2})([/]{1}[\d]{0,2})|([\d]{0,7})([,.]{1}[\d]{0,7})?$",
                NumericKeyPad = true
            };
            NumericRangeValidator rangeValidator = NumericRangeValidator.GetLengthValidator(false, 0, NumberLocalization);
            // The done lambda reads editTextViewModel.Text when it fires, not when the dialog is
            // built, so it sees the user's final input. The other two callbacks are no-ops.
            var dialogViewModel = new DialogEditMeasurementViewModel(
                () =>
                {
                    NumericInputDialogDoneAction(editTextViewModel.Text, rangeValidator);
                },
                () => { },
                () => { },
                "dialog.title.take_zalvalix_measurement",
                string.Empty,
                MeasureType.Length,
                rangeValidator,
                "sketch.draw.dialog.add",
                "sketch.draw.dialog.cancel",
                string.Empty,
                editTextViewModel,
                Model.DevicesService,
                shouldUseZalvalix);
            NotifyShowEditMeasurementDialog(dialogViewModel);
        }

        private int GetSpinnerImage()
        {
            return GetImageId("ic_spinner");
        }

        private int GetTextCursorImage()
        {
            return GetImageId("ic_textcursor");
        }

        /// <summary>
        /// Offers two choices: a device measurement, which calls GetZalvalixMeasurement with true,
        /// or typing a value. The list's cancel callback does nothing.
        /// </summary>
        private void ShowRoomHeightMeasurementDialog()
        {
            IList<DialogListItemViewModel> listElements = new List<DialogListItemViewModel>();
            listElements.Add(new DialogListItemViewModel("sketch3d.dialog.room_height.zalvalix", GetSpinnerImage(), AppContext.TextLocalization,
                () => { GetZalvalixMeasurement(true); }));
            listElements.Add(new DialogListItemViewModel("sketch3d.dialog.room_height.enter_value", GetTextCursorImage(), AppContext.TextLocalization,
                GetNumericMeasurementInput));
            var dialogViewModel = new DialogListViewModel("sketch3d.dialog.room_height.title", "sketch3d.dialog.room_height.description", "sketch3d.dialog.cancel",
                listElements, AppContext.TextLocalization, () => { });
            NotifyShowMeasurementListDialog(dialogViewModel);

        }

        /// <summary>
        /// Same input pattern and validator as the device dialog, but this overload takes no device
        /// service. Its second callback re-raises the stored room height question, so the user
        /// returns to that yes/no choice.
        /// </summary>
        private void GetNumericMeasurementInput()
        {
            var editTextViewModel = new EditTextViewModelBase()
            {
                RegexPattern =
                    @"^([\d]{0,7})([']{1}[\d]{0,2})([""]{1}[\d]{0,2})([/]{1}[\d]{0,2})|([\d]{0,7})([,.]{1}[\d]{0,7})?$",
                NumericKeyPad = true
            };
            NumericRangeValidator rangeValidator = NumericRangeValidator.GetLengthValidator(false, 0, NumberLocalization);
            var dialogViewModel = new DialogEditMeasurementViewModel(
                () =>
                {
                    NumericInputDialogDoneAction(editTextViewModel.Text, rangeValidator);
                },
                () =>
                {
                    NotifyShowYesNoDialog(_showRoomHeightDialogViewModel);
                },
                () =>
                {

                },
                "sketch3d.dialog.numeric.title",
                MeasureType.Length,
                rangeValidator,
                "sketch3d.dialog.numeric.add",
                "sketch3d.dialog.numeric.cancel",
                string.Empty,
                editTextViewModel,
                false);
            NotifyShowEditMeasurementDialog(dialogViewModel);

        }

        /// <summary>
        /// The validator converts the raw text into the length value, which is applied to every
        /// polygon. Update3DModel must follow so the rendered 3D model reflects the new height.
        /// </summary>
        private void NumericInputDialogDoneAction(string inputText, NumericRangeValidator validator)
        {
            var value = validator.GetValue(inputText);
            Model.SketchService.SetAllPolygonsRoomHeight(value);
            Model.Update3DModel();
        }

        /// <summary>
        /// Room height questions go through the same yes/no event as the leave confirmation, so one
        /// view handler serves both.
        /// </summary>
        private void NotifyShowRoomHeightDialog(YesNoDialogViewModel viewModel)
        {
            NotifyShowYesNoDialog(viewModel);

        }

        /// <summary>
        /// Raises the list dialog event used for the room height source choice.
        /// </summary>
        private void NotifyShowMeasurementListDialog(DialogListViewModel vm)
        {
            ShowMeasurementDialog?.Invoke(this, vm);
        }

        /// <summary>
        /// Raises the edit measurement event shared by the device and typed-value dialogs.
        /// </summary>
        private void NotifyShowEditMeasurementDialog(DialogEditMeasurementViewModel dialogViewModel)
        {
            ShowEditMeasurementDialog?.Invoke(this, dialogViewModel);
        }

        #endregion
    }
}
