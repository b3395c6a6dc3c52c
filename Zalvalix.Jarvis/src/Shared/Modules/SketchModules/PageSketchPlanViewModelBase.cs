/*
 * A view model for the sketch drawing page that turns the drawing controller's builder state into
 * toolbars, floating buttons and dialogs, and routes measurements back into the sketch. User input
 * reaches the DrawController through toolbar items and floating buttons, and after a state change
 * EvaluateToolbar and UpdateFloatingButtons pick the toolbar and button set that fit the active
 * builder. Measurements arrive three ways: typed into a numeric dialog, taken through a
 * connected-device dialog, or pushed by the DistanceReceived device event, and all end in
 * DrawController calls. The constructor builds the toolbars that need no model, SetModel wires the
 * sketch model and export helper, and OnResume rebuilds several toolbars and subscribes to device
 * events that OnPause removes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Service.AppController.Modules.Disto;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.AppController.Validators;
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules
{
    public class PageSketchPlanViewModelBase : PageJarvisSketchViewModelBase<PageJarvisSketchModel>, IExportPageViewModel
    {
        /// <summary>
        /// Toolbars built once in the constructor; the edit one is shown by EvaluateToolbar while
        /// the wall opening builder is active.
        /// </summary>
        protected ToolbarViewModel _wallOpeningEditToolbar;
        protected ToolbarViewModel _wallOpeningPlaceToolbar;
        /// <summary>
        /// Shown by HiddenCornerAction while the user picks the corner point; rebuilt on each
        /// OnResume.
        /// </summary>
        protected ToolbarViewModel _hiddenCornerToolbar;

        /// <summary>
        /// Items of the polygon edit toolbar kept as fields so EvaluateToolbar can toggle their
        /// visibility; they are replaced each time SetupPolygonEditToolbar runs, so only the latest
        /// instances are on screen. _intersectionsToolbarItem is the parent menu that holds
        /// _itemIntersection and _itemHiddenCorner.
        /// </summary>
        protected ToolbarImageTextItemViewModel _intersectionsToolbarItem;
        protected ToolbarImageTextItemViewModel _itemIntersection;
        protected ToolbarImageTextItemViewModel _itemHiddenCorner;
        protected ToolbarImageTextItemViewModel _itemRoomHeight;

        /// <summary>
        /// Single sketch view instance, created lazily by CreateViewModel and also exposed as
        /// SketchViewViewModel; its DropEvent and ClickEvent handlers are attached in OnResume.
        /// </summary>
        private SketchOnGridViewModel _viewModel;
        /// <summary>
        /// Created in SetModel, so every export action needs SetModel to have run first.
        /// </summary>
        private JarvisExportHelper _jarvisExportHelper;

        /// <summary>
        /// Shared with the export menu item of the default toolbar as its SubItems list;
        /// UpdateExportToolBarItems clears and refills this same list, so replacing the reference
        /// would disconnect the menu from it.
        /// </summary>
        protected List<IToolbarItemViewModelBase> _exportToolBarItems;

        /// <summary>
        /// Events the platform view listens to in order to show dialogs or react to loading; each
        /// is raised only when a handler is attached.
        /// </summary>
        public event EventHandler<DialogListViewModel> ShowListDialog;
        public event EventHandler<WallOpeningDialogViewModel> ShowWallOpeningDialog;
        public event EventHandler LoadNewSketchEvent;
        public event EventHandler CloseWallOpeningDialog;
        /// <summary>
        /// Raised with every device distance in meters after it has been stored through
        /// Model.AddMeasurement.
        /// </summary>
        public event EventHandler<double> DistanceReceived;
        public event EventHandler<MessageDialogViewModel> HiddenCornerDialogEvent;
        /// <summary>
        /// Raised with true before a new sketch loads and with false after, both from inside the
        /// task started by LoadNewSketch.
        /// </summary>
        public event EventHandler<bool> NewSketchLoading;

        public SketchViewModel SketchViewViewModel { get; private set; }
        public DialogListViewModel ListDialogVm { get; protected set; }
        /// <summary>
        /// Most recent measurement dialog, replaced by each call to GetDistoMeasurement or
        /// GetNumericMeasurementInput.
        /// </summary>
        public DialogEditMeasurementViewModel EditDialogViewModel { get; set; }
        /// <summary>
        /// Set by DisplayWallOpeningDialog; WallOpeningDoneAction and WallOpeningBackAction read
        /// the edited opening from it, so they expect that dialog to have been shown first.
        /// </summary>
        public WallOpeningDialogViewModel WallOpeningDialogViewModel { get; private set; }

        public SketchToolbarItemViewModelBase ItemSketchViewModel { get; protected set; }
        public SketchToolbarItemViewModelBase Item3DViewModel { get; protected set; }
        public SketchToolbarItemViewModelBase ItemP2PViewModel { get; protected set; }
        public ActionButtonViewModelBase BtnAddOpening { get; private set; }
        /// <summary>
        /// While true, OnDistanceReceived does not write incoming distances onto the selected line;
        /// both measurement dialogs reset it to false when dismissed.
        /// </summary>
        public bool IsDistoMeasurementDialogOpen { get; set; }

        /// <summary>
        /// Set to true when the sketch controller asks for the wall opening dialog.
        /// </summary>
        public bool ShouldOpenWallOpeningDialog { get; set; }

        /// <summary>
        /// Read from the active sketch on every access rather than cached, so it follows sketch
        /// switches made by LoadNewSketch.
        /// </summary>
        public SketchType SketchType => Model.SketchService.ActiveSketch.SketchType;

        public bool IsExcavation => SketchType == SketchType.Excavation;

        /// <summary>
        /// Returns the pending measurement type stored on the model; EMeasurementType.None means no
        /// dialog is pending.
        /// </summary>
        public EMeasurementType ShouldOpenDistoDialog => Model.ShowDialogType;

        public PageSketchPlanViewModelBase()
        {
            // Runs first so that _viewModel exists before OnResume and EvaluateToolbar use it.
            SketchViewViewModel = CreateViewModel();

            // Buttons and the additional sketch items are created before SetFloatingButtonStates
            // and before SetModel calls EvaluateAdditionalSketchToolbar, both of which dereference
            // them.
            SetupFloatingActionButtons();
            SetAdditionalSketchToolbar();

            ToolbarLocation = EToolbarLocation.Top;

            // SetupPolygonEditToolbar, in contrast, reads Model, which is not set yet here, and is
            // therefore built in OnResume.
            SetupDefaultToolbar();
            SetupMarkerEditToolbar();
            SetupWallOpeningEditToolbar();
            SetupWallOpeningPlaceToolbar();
            SetupPolygonDrawToolbar();
            SetupTextLabelToolbar();

            // Starts in the no-line-selected layout: line and area visible, opening and enter
            // value collapsed.
            SetFloatingButtonStates(false);

            Toolbar.SetViewModel(_defaultToolbar);
        }

        protected void NotifyNewSketchEvent()
        {
            LoadNewSketchEvent?.Invoke(this, EventArgs.Empty);
        }

        protected void NotifyShowListDialog(DialogListViewModel vm)
        {
            ShowListDialog?.Invoke(this, vm);
        }

        private void NotifyCloseWallOpeningDialog()
        {
            CloseWallOpeningDialog?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyShowWallOpeningDialog(WallOpeningDialogViewModel vm)
        {
            ShowWallOpeningDialog?.Invoke(this, vm);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Rebuilt on each resume; SetupPolygonEditToolbar reads Model.IsSketchInitialized to
            // decide whether to add the delete item, and EvaluateToolbar must follow because it
            // toggles visibility on the item fields these calls have just replaced.
            SetupMarkerPlaceToolbar();
            SetupPolygonEditToolbar();
            SetupHiddenCornerToolbar();
            EvaluateToolbar();

            // Floating buttons and the P2P and 3D items depend on the active sketch, so they are
            // evaluated here only once the sketch is initialized; otherwise OnSketchLoaded does it
            // later.
            if (Model.IsSketchInitialized)
            {
                EvaluateAdditionalSketchToolbar();
                UpdateFloatingButtons();
            }

            // Guarded so the handler is not attached twice for this page type; the other two
            // handlers are attached unconditionally, and all three are removed in OnPause.
            if (!Model.DevicesService.IsSubscribedToDistanceReceived(GetType()))
            {
                Model.DevicesService.DistanceReceived += OnDistanceReceived;
            }

            Model.DevicesService.ConnectionStateChanged += OnConnectionChanged;
            Model.DevicesService.AreaAndVolumeReceived += OnAreaAndVolumeReceived;

            // A measurement type left pending on the model reopens its dialog with device use
            // switched on; for width, height and distance from ground the wall opening dialog is
            // shown first. Example: ShowDialogType WallOpeningHeight calls
            // DisplayWallOpeningDialog, then GetDistoMeasurement(WallOpeningHeight, true).
            if (Model.ShowDialogType != EMeasurementType.None)
            {
                if (Model.ShowDialogType == EMeasurementType.WallOpeningDistFromGround
                    || Model.ShowDialogType == EMeasurementType.WallOpeningHeight
                    || Model.ShowDialogType == EMeasurementType.WallOpeningWidth)
                {
                    DisplayWallOpeningDialog();
                }

                GetDistoMeasurement(Model.ShowDialogType, true);
            }

            // Clicks and drops on the sketch view are handled by OnClickEvent and OnDropEvent.
            _viewModel.DropEvent += OnDropEvent;
            _viewModel.ClickEvent  += OnClickEvent;

            if (Model.DevicesService.IsS910OnWifi())
            {
                Model.DevicesService.TurnOffLaser();
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            // Mirrors the three device subscriptions of OnResume so device events do not reach the
            // page while it is paused.
            Model.DevicesService.DistanceReceived -= OnDistanceReceived;
            Model.DevicesService.ConnectionStateChanged -= OnConnectionChanged;
            Model.DevicesService.AreaAndVolumeReceived -= OnAreaAndVolumeReceived;
        }

        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);

            // The export helper needs the model, so it is created here rather than in the
            // constructor.
            _jarvisExportHelper = new JarvisExportHelper(Model, this, InAppPurchaseHelper.Instance());

            // Hands the map, drawing model, services and view area to the sketch view, then resets
            // to the default toolbar and reevaluates the P2P, 3D and export items for the new
            // model's sketch.
            SketchViewViewModel.SetModel(Model.MapHandler, Model.DrawingSketchModel, Model.SketchService,
                Model.SketchController, Model.SettingsService, Model.SketchModel, Model.ViewArea);
            Toolbar.SetViewModel(_defaultToolbar);
            EvaluateAdditionalSketchToolbar();
        }

        public override void SetupBinding()
        {
            base.SetupBinding();

            // Builder state, hidden corner results, wall opening requests and sketch loads drive
            // the toolbar and dialogs; ReleaseBinding detaches the same four handlers.
            DrawController.BuilderStateChanged += OnBuilderStateChanged;
            DrawController.HiddenCornerFinished += OnHiddenCornerFinished;
            Model.SketchController.ShowWallOpeningDialog += OnShowWallOpeningDialog;
            Model.SketchLoaded += OnSketchLoaded;

            _viewModel.DropEvent -= OnDropEvent;
            _viewModel.ClickEvent  -= OnClickEvent;
        }

        public override void ReleaseBinding()
        {
            base.ReleaseBinding();
            DrawController.BuilderStateChanged -= OnBuilderStateChanged;
            DrawController.HiddenCornerFinished -= OnHiddenCornerFinished;
            Model.SketchController.ShowWallOpeningDialog -= OnShowWallOpeningDialog;
            Model.SketchLoaded -= OnSketchLoaded;
        }

        protected override void CreateNavigationOnboardingViewModel()
        {
            // Onboarding steps are created only for a new sketch whose module type is
            // SketchOnPlan; existing sketches and other types get none.
            if (!Model.IsNewSketch)
            {
                return;
            }

            if (ActiveModule.CurrentSketchType == SketchType.SketchOnPlan)
            {
                CreateOnboardingsWithSteps(ConfigData.SketchPlanOnboardings);
            }
        }

        protected override void OnboardingPositiveBtnAction()
        {
            base.OnboardingPositiveBtnAction();

            // Advances to the next onboarding step after the base handling; the negative button
            // steps back instead.
            GetNextOnboardingAction();
        }

        protected override void OnboardingNegativeBtnAction()
        {
            base.OnboardingNegativeBtnAction();

            GetPreviousOnboardingAction();
        }

        protected override void NumericInputDialogAction(double measurement, EMeasurementType type)
        {
            // Applies a confirmed numeric value to the drawing; any type not listed, including
            // None, throws ArgumentOutOfRangeException.
            switch (type)
            {
                case EMeasurementType.PolygonLineMeasurement:
                {
                    // Captured before the value is applied so the view bounds are recomputed only
                    // when the polygon was not measured before this value; later measurements skip
                    // the notification.
                    bool wasMeasured = DrawController.IsPolygonMeasured;
                    DrawController.HandleLineMeasurement(measurement);
                    if (!wasMeasured)
                    {
                        Model.SketchController.NotifyViewBoundsChanged();
                    }
                    break;
                }

                case EMeasurementType.RoomHeight:
                {
                    DrawController.AddRoomHeight(measurement);
                    break;
                }

                case EMeasurementType.WallOpeningEnd:
                case EMeasurementType.WallOpeningDistFromGround:
                case EMeasurementType.WallOpeningStart:
                case EMeasurementType.WallOpeningHeight:
                case EMeasurementType.WallOpeningWidth:
                {
                    // A rejected value shows a toast and reopens the numeric input for the same
                    // type so the user can retry; the wall opening dialog, if one exists, is
                    // refreshed in both cases.
                    if (!DrawController.HandleWallOpeningMeasurementInput(measurement, type))
                    {
                        ShowLocalizedToast("sketch.draw.unable_to_apply_measurement");
                        GetNumericMeasurementInput(type);
                    }

                    WallOpeningDialogViewModel?.Update();
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void UpdateFloatingButtons()
        {
            // Excavation sketches never show the drawing buttons: all four are collapsed and no
            // later rule runs.
            if (IsExcavation)
            {
                BtnAddArea.Visibility = VisibilityStates.Collapsed;
                BtnAddLine.Visibility = VisibilityStates.Collapsed;
                BtnAddOpening.Visibility = VisibilityStates.Collapsed;
                BtnEnterValue.Visibility = VisibilityStates.Collapsed;
                return;
            }

            // While the controller needs modification, the wall opening dialog is shown and the
            // buttons keep their previous state.
            if (DrawController.NeedModify)
            {
                DisplayWallOpeningDialog();
                return;
            }

            // Resets selection and icons to the idle look before the rules below decide what to
            // highlight.
            BtnAddLine.Selected = false;
            BtnAddArea.Selected = false;
            BtnAddOpening.Selected = false;

            BtnAddLine.ImageResource = GetImageId("ic_line_4");
            BtnAddArea.ImageResource = GetImageId("ic_area_8");

            // During a move or long selection, including moving a wall opening with a valid
            // selection, all four buttons are hidden.
            if ((DrawController.IsWallOpeningBuilderActive && DrawController.ActiveBuilder.HasValidMoveSelection)
                    || DrawController.IsLongSelectedOrInMove)
            {
                CollapseFloatingButtons();
                return;
            }

            // A polygon line builder that is not idle means a line is selected: opening and enter
            // value replace line and area, and enter value is also collapsed when the selected
            // line is a P2P line.
            if (DrawController.IsPolygonLineBuilderActive &&
                    !DrawController.ActiveBuilder.IsIdle)
            {
                //Line is selected
                SetFloatingButtonStates(true);

                var builder = DrawController.ActiveBuilder as SketchPolygonLineBuilder;
                BtnEnterValue.Visibility = builder.SelectedLine.IsP2PLine ? VisibilityStates.Collapsed : BtnEnterValue.Visibility;
                return;
            }

            SetFloatingButtonStates(false);

            // Line drawing, meaning a polygon builder that is not the area builder, and area
            // drawing each set their own button: done-selectable gives the selected state with the
            // alternate icon, finished gives the unselected default, and otherwise an active
            // polygon builder gives selected with the default icon. Example: an area whose shape
            // can be completed shows BtnAddArea selected with ic_area_10.
            if (DrawController.IsPolygonBuilderActive &&
                !DrawController.IsAreaPolyBuilderActive &&
                !DrawController.ActiveBuilder.HasValidMoveSelection)
            {
                if (DrawController.IsDoneSelectable)
                {
                    BtnAddLine.Selected = true;
                    BtnAddLine.ImageResource = GetImageId("ic_line_6");
                }
                else if (DrawController.IsFinished)
                {
                    BtnAddLine.Selected = false;
                    BtnAddLine.ImageResource = GetImageId("ic_line_4");
                }
                else if (DrawController.IsPolygonBuilderActive)
                {
                    BtnAddLine.Selected = true;
                    BtnAddLine.ImageResource = GetImageId("ic_line_4");
                }
            }
            else if (DrawController.IsAreaPolyBuilderActive &&
                    !DrawController.ActiveBuilder.HasValidMoveSelection)
            {
                if (DrawController.IsDoneSelectable)
                {
                    BtnAddArea.Selected = true;
                    BtnAddArea.ImageResource = GetImageId("ic_area_10");
                }
                else if (DrawController.IsFinished)
                {
                    BtnAddArea.Selected = false;
                    BtnAddArea.ImageResource = GetImageId("ic_area_8");
                }
                else if (DrawController.IsPolygonBuilderActive)
                {
                    BtnAddArea.Selected = true;
                    BtnAddArea.ImageResource = GetImageId("ic_area_8");
                }
            }

            // SetupGestures receives true when either line or area drawing is highlighted.
            SetupGestures(BtnAddArea.Selected || BtnAddLine.Selected);
        }

        protected override void EvaluateToolbar()
        {
            // Cleared first so OnDistanceReceived writes device distances onto a line only while
            // the polygon line builder branch below keeps one selected.
            _selectedLine = null;

            // The checks run in priority order and the first match wins: default toolbar, polygon
            // drawing, polygon point editing, line editing, label, marker, wall opening, point.
            if (DrawController.ShowDefaultToolbar)
            {
                Toolbar.SetViewModel(_defaultToolbar);
                return;
            }

            if (DrawController.IsPolygonBuilderActive)
            {
                Toolbar.SetViewModel(_polygonDrawToolbar);
                return;
            }

            // With a polygon point selected, the edit toolbar is shown with the intersections, add
            // point, room height and remove measurement items collapsed.
            if (DrawController.IsPolygonPointBuilderActive)
            {
                _intersectionsToolbarItem.Visibility = VisibilityStates.Collapsed;
                _itemAddPoint.Visibility = VisibilityStates.Collapsed;
                _itemRoomHeight.Visibility = VisibilityStates.Collapsed;
                _itemRemoveMeasurement.Visibility = VisibilityStates.Collapsed;

                Toolbar.SetViewModel(_polygonEditToolbar);
                return;
            }

            if (DrawController.IsPolygonLineBuilderActive)
            {
                var builder = (SketchPolygonLineBuilder)DrawController.ActiveBuilder;

                // Intersect and hidden corner are offered only outside excavation sketches and
                // when the line builder allows them, hidden corner also needing
                // DrawController.CanFixHiddenCorner; the parent menu appears when at least one
                // child is visible.
                _itemIntersection.Visibility = BoolToVisibility(SketchType != SketchType.Excavation && builder.CheckIntersectionPossible());
                _itemHiddenCorner.Visibility = BoolToVisibility(SketchType != SketchType.Excavation && builder.CheckHiddenCornerPossible() && DrawController.CanFixHiddenCorner());

                _intersectionsToolbarItem.Visibility =
                    BoolToVisibility(_itemIntersection.Visibility == VisibilityStates.Visible || _itemHiddenCorner.Visibility == VisibilityStates.Visible);

                // Add point needs an unmeasured, non-P2P line; room height is hidden for Facade
                // and Excavation sketches; remove measurement needs a measured current line that
                // is not P2P.
                _itemAddPoint.Visibility = BoolToVisibility(!builder.SelectedLine.IsP2PLine && !builder.SelectedLine.IsMeasured);
                _itemRoomHeight.Visibility = BoolToVisibility(Model.SketchService.ActiveSketch.SketchType != SketchType.Facade
                    && Model.SketchService.ActiveSketch.SketchType != SketchType.Excavation);
                _itemRemoveMeasurement.Visibility = BoolToVisibility(DrawController.IsCurrentLineMeasured && !builder.SelectedLine.IsP2PLine);

                Toolbar.SetViewModel(_polygonEditToolbar);

                // Remembers the line for incoming device distances and passes it to OnDropEvent
                // together with the sketch view.
                _selectedLine = builder.SelectedLine;
                OnDropEvent(_selectedLine, _viewModel);
                return;
            }

            if (DrawController.IsSketchLabelBuilderActive)
            {
                // An open label popup or a selected label gets the label edit toolbar; otherwise
                // the marker place toolbar is shown.
                if (DrawController.IsSketchLabelPopupActive || DrawController.IsSketchLabelSelected)
                {
                    Toolbar.SetViewModel(_labelEditToolbar);
                    OnSketchLabelBuilderActive();
                    return;
                }

                Toolbar.SetViewModel(_markerPlaceToolbar);
                return;
            }

            if (DrawController.IsSketchMarkerBuilderActive)
            {
                var markerBuilder = (SketchMarkerBuilder)DrawController.ActiveBuilder;
                // A builder whose marker already carries a SketchMarker edits that marker; without
                // one the place toolbar is shown.
                if (markerBuilder.Marker.SketchMarker != null)
                {
                    Toolbar.SetViewModel(_markerEditToolbar);
                }
                else
                {
                    Toolbar.SetViewModel(_markerPlaceToolbar);
                }
            }
            else if (DrawController.IsWallOpeningBuilderActive)
            {
                Toolbar.SetViewModel(_wallOpeningEditToolbar);

                var builder = (WallOpeningBuilder)DrawController.ActiveBuilder;

                // Selecting a line label of the wall opening opens the length dialog for its start
                // or end distance right away.
                if (builder.IsLineLabelSelected)
                {
                    MeasureSelectionLine(builder);
                }
            }
            else if (DrawController.IsPointBuilderActive)
            {
                Toolbar.SetViewModel(_polygonEditToolbar);

                _intersectionsToolbarItem.Visibility = VisibilityStates.Collapsed;
                _itemAddPoint.Visibility = VisibilityStates.Collapsed;
                _itemRoomHeight.Visibility = VisibilityStates.Collapsed;
                _itemRemoveMeasurement.Visibility = VisibilityStates.Collapsed;
            }
        }

        protected override void DisplayLinePropertyDialog(DrawingSketchLine sketchLine)
        {
            // Without a line there is nothing to style, so only a toast is shown.
            if (sketchLine == null)
            {
                ShowLocalizedToast("sketch.draw.modify.line");
                return;
            }

            // The dialog starts from the line's current color, thickness, end styles and
            // description; LineStyleDoneAction receives the result.
            var linePropVM = new SketchLinePropertyViewModel();
            linePropVM.LineColor = sketchLine.DrawingSketchLineStyle.LineColor;
            linePropVM.LineThickNess = sketchLine.DrawingSketchLineStyle.LineThickness;
            linePropVM.LineLeftEnding = sketchLine.DrawingSketchLineStyle.StartLineStyle;
            linePropVM.LineRightEnding = sketchLine.DrawingSketchLineStyle.EndLineStyle;
            linePropVM.LineDescription = sketchLine.Description;

            var dialogViewModel = new DialogLinePropertyViewModel(LineStyleDoneAction, linePropVM)
            {
                DialogType = EDialogType.FullScreen
            };

            NotifyShowLinePropertyDialog(dialogViewModel);
        }

        protected override bool ParseTextInputMeasurement(string inputText, out double value)
        {
            // Passes None as type, so zero is rejected; only wall opening start and end distances
            // may be zero, and this overload never passes them.
            return ParseTextInputMeasurement(inputText, out value, EMeasurementType.None);
        }

        public override void TryLeavePage(Action onCanLeaveApprovedAction, ActivationArgs args, Type newPage)
        {
            // Navigation the model allows proceeds without asking; otherwise the approved action
            // is handed to the leaving dialog.
            if (Model.IsPageAllowedToNavigate(newPage))
            {
                onCanLeaveApprovedAction?.Invoke();
            }
            else
            {
                ShowLeavingDialog(onCanLeaveApprovedAction);
            }
        }

        public bool HasConnectedDevice()
        {
            return Model.DevicesService.HasConnectedDevice();
        }

        public void ShowOnboardings()
        {
            // Onboarding continues only when the setting is on and the sketch is still empty.
            if (Model.AreSketchPlanOnboardingsOn && Model.SketchService.IsSketchEmpty)
            {
                GetNextOnboardingAction();
            }
        }

        public void OnSketchLoaded(object sender, EventArgs args)
        {
            // Refreshes the P2P, 3D and export items and the floating buttons once the model
            // reports a loaded sketch.
            EvaluateAdditionalSketchToolbar();
            UpdateFloatingButtons();
        }

        private void EvaluateProjectAndStartNewSketch()
        {
            // Inside a project the user chooses between a standalone sketch and one in the same
            // project; outside a project a standalone sketch starts directly.
            if (Model.CurrentProjectFile != null)
            {
                OpenStayInProjectDialog();
            }
            else
            {
                CreateNewSingleDocAction();
            }
        }

        private void OpenStayInProjectDialog()
        {
            // The two actions start a standalone sketch or a sketch in the project; the project
            // name is passed to the dialog along with the text ids.
            var viewModel = new YesNoDialogViewModel(CreateNewSingleDocAction,
                CreateNewSketchAction, "export.dialog.stay_in_project",
                "export.dialog.stay_in_project_description", "general.no", "general.yes", Model.CurrentProjectFile.Name);
            NotifyShowYesNoDialog(viewModel);
        }

        private void CreateNewSingleDocAction()
        {
            // true always yields null arguments; false may yield project arguments, see
            // GetNewSketchActivatingArgs.
            LoadNewSketch(GetNewSketchActivatingArgs(true));
        }

        private void CreateNewSketchAction()
        {
            LoadNewSketch(GetNewSketchActivatingArgs(false));
        }

        private void LoadNewSketch(ActivateSketchArgs args)
        {
            // Runs inside a task started with Task.Factory.StartNew, so NewSketchLoading,
            // LoadNewSketchEvent and the page activation happen on that task, not on the caller's
            // thread. The preview of the current sketch is stored before LoadNewSketchAndDoc
            // replaces it, and the page switch follows so it reads the new sketch's type.
            Task.Factory.StartNew(() =>
            {
                NewSketchLoading?.Invoke(this, true);
                Model.TryStorePreview();

                Model.LoadNewSketchAndDoc(args);
                NotifyNewSketchEvent();
                ActivateNewSketchPage();

                NewSketchLoading?.Invoke(this, false);
                EvaluateBackButtonToolbarItem();
            });
        }

        private ActivateSketchArgs GetNewSketchActivatingArgs(bool isNewSingleSketch)
        {
            ActivateSketchArgs args = null;

            // Project arguments are built only for a sketch in the project whose file has a local
            // path; in every other case null is returned and passed on as it is. Example:
            // isNewSingleSketch false with an empty LocalPath gives null.
            if (!isNewSingleSketch && !string.IsNullOrEmpty(Model.DistoFile.LocalPath)
                                   && Model.IsInProject)
            {
                args = new ActivateSketchArgs(Model.CurrentProjectFile, null);
            }

            return args;
        }

        private void ActivateNewSketchPage()
        {
            // Smart room takes priority; Plan and Facade go to the P2P page, Excavation to the
            // excavation page, and any other type stays without a page change.
            if (Model.IsSmartRoom)
            {
                AppContext.TryActivatePage(typeof(PageSmartRoomModel),
                    new ActivateSmartRoomArgs(), true);
            }
            else if (SketchType == SketchType.Plan || SketchType == SketchType.Facade)
            {
                AppContext.TryActivatePage(typeof(PageJarvisP2PModel),
                    new ActivateNewP2PArgs(), true);
                // Keeps the flag for Plan sketches and clears it for Facade; Excavation always
                // clears it.
                ModuleOnboardingsAlreadyShown = SketchType != SketchType.Facade && ModuleOnboardingsAlreadyShown;
            }
            else if (SketchType == SketchType.Excavation)
            {
                AppContext.TryActivatePage(typeof(PageExcavationModel),
                    new ActivateNewP2PArgs(), true);
                ModuleOnboardingsAlreadyShown = false;
            }
        }

        private void SetFloatingButtonStates(bool lineSelectedMode)
        {
            // Line selected: line and area give way to opening, hidden on Facade sketches, and
            // enter value, hidden when the current polygon holds P2P points. No line selected:
            // only line and area are shown.
            if (lineSelectedMode)
            {
                BtnAddArea.Visibility = VisibilityStates.Collapsed;
                BtnAddLine.Visibility = VisibilityStates.Collapsed;
                var visibility = Model.SketchService.ActiveSketch.SketchType != SketchType.Facade;
                BtnAddOpening.Visibility = BoolToVisibility(visibility);
                BtnEnterValue.Visibility = BoolToVisibility(!Model.CurrentPolygonContainsP2PPoints());
            }
            else
            {
                BtnAddOpening.Visibility = VisibilityStates.Collapsed;
                BtnEnterValue.Visibility = VisibilityStates.Collapsed;
                BtnAddArea.Visibility = VisibilityStates.Visible;
                BtnAddLine.Visibility = VisibilityStates.Visible;
            }
        }

        private void CollapseFloatingButtons()
        {
            BtnAddArea.Visibility = VisibilityStates.Collapsed;
            BtnAddLine.Visibility = VisibilityStates.Collapsed;
            BtnAddOpening.Visibility = VisibilityStates.Collapsed;
            BtnEnterValue.Visibility = VisibilityStates.Collapsed;
        }

        private void DisplayWallOpeningDialog()
        {
            // Reads the opening from the sketch view's active builder; a missing opening or an
            // inactive wall opening builder only shows a toast.
            if (DrawController != null && DrawController.IsWallOpeningBuilderActive)
            {
                var opening = ((WallOpeningBuilder)SketchViewViewModel.ActiveBuilder).SketchWallOpening;

                if (opening == null)
                {
                    ShowLocalizedToast("sketch.draw.modify.wall_opening");
                    return;
                }

                // Kept in WallOpeningDialogViewModel so the done and back actions can read the
                // edited opening; each field's measure request goes through
                // ShowWallOpeningMeasurementDialog.
                WallOpeningDialogViewModel =
                    new WallOpeningDialogViewModel(WallOpeningDoneAction, WallOpeningBackAction,
                        ShowWallOpeningMeasurementDialog, opening);
                NotifyShowWallOpeningDialog(WallOpeningDialogViewModel);
                SendFirebaseEventWithLocationInApp("Modify");
            }
            else
            {
                ShowLocalizedToast("sketch.draw.modify.wall_opening");
            }
        }

        private void MoveToProjectAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_MoveToProject");
            // The callback receives the moved document; an empty sketch only shows a toast,
            // otherwise the project list page opens with that single item.
            Model.MoveActiveDocumentToProject(doc =>
            {
                List<WorkManagerListItem> importItems = new List<WorkManagerListItem> {doc};

                if (Model.IsSketchEmpty)
                {
                    ShowLocalizedToast("sketch_plan.empty_sketch");
                }
                else
                {
                    SketchType sketchType = Model.SketchService.ActiveSketch.SketchType;
                    // True for Plan, Facade and Excavation sketches that are not reopened; any
                    // other type or a reopened sketch gives false.
                    bool wasHandleAsP2P = (sketchType == SketchType.Plan || sketchType == SketchType.Facade
                        || sketchType == SketchType.Excavation) && !Model.SketchService.ActiveSketch.IsReopened;
                 
                    var args = new WorkManagerProjectsListArgs(WorkManagerListType.SketchPage, importItems, wasHandleAsP2P);
                    AppContext.TryActivateModulePage(typeof(ModuleJarvisWorkManagerModel),typeof(PageWorkManagerProjectListModel), args);
                }
            });
        }

        private void GetDistoMeasurement(EMeasurementType type, bool shouldUseDisto = false)
        {
            // Without a connected device the user is sent to the device page with a reference to
            // what should be measured, and no dialog opens here.
            if (!Model.DevicesService.HasConnectedDevice())
            {
                HandleMyDeviceConnection(type);
                return;
            }

            // Line and polygon are captured now so the done action applies the value to what was
            // selected when the dialog opened, even if the selection changes meanwhile.
            var selectedSketchLine = Model.SelectedSketchLine;
            var selectedPolygon = Model.DrawingSketchPolygon;

            var editViewModel = new EditTextViewModelBase();
            // Two alternatives: up to seven digits followed by ', " and / parts of up to two
            // digits each, or up to seven digits with an optional comma or point and up to seven
            // decimals.
            editViewModel.RegexPattern = $"^([\\d]{{0,7}})([']{{1}}[\\d]{{0,2}})([\"]{{1}}[\\d]{{0,2}})([/]{{1}}[\\d]{{0,2}})|"
                                         + $"([\\d]{{0,7}})([,.]{{1}}[\\d]{{0,7}})?$";
            editViewModel.NumericKeyPad = true;

            // The range validator goes both to the done action and to the dialog; GetDefaultValue
            // prefills the current value and throws for types it does not list.
            var rangeValidator = DrawController.GetRangeValidator(type, NumberLocalization);
            string titleId = "dialog.title.take_disto_measurement";
            var defaultValue = GetDefaultValue(type);

            EditDialogViewModel = new DialogEditMeasurementViewModel(
                () => NumericInputDialogDoneAction(editViewModel.Text, rangeValidator, type, selectedPolygon, selectedSketchLine),
                () => InputDialogCancelAction(type),
                () => TextInputDialogRemoveAction(type),
                titleId, defaultValue, MeasureType.Length, rangeValidator, "sketch.draw.dialog.add",
                "sketch.draw.dialog.cancel", "sketch.draw.dialog.remove", editViewModel, Model.DevicesService, shouldUseDisto);

            // Dismissing clears the open flag and the pending type, so a later OnResume does not
            // reopen this dialog.
            EditDialogViewModel.OnDismissAction = () =>
            {
                IsDistoMeasurementDialogOpen = false;
                Model.ShowDialogType = EMeasurementType.None;
            };

            NotifyShowEditMeasurementDialog(EditDialogViewModel);
        }

        private void GetWallOpeningMeasurementInput(EMeasurementType type)
        {
            // Ignored unless the wall opening builder is still active.
            if (DrawController.IsWallOpeningBuilderActive)
            {
                GetNumericMeasurementInput(type);
            }
        }

        private void GetNumericMeasurementInput(EMeasurementType type)
        {
            // Built like GetDistoMeasurement but without device use or a prefilled value, titled
            // by GetDialogTitle; dismissal leaves Model.ShowDialogType untouched.
            var selectedSketchLine = Model.SelectedSketchLine;
            var selectedPolygon = Model.DrawingSketchPolygon;

            var editViewModel = new EditTextViewModelBase();
            editViewModel.RegexPattern = $"^([\\d]{{0,7}})([']{{1}}[\\d]{{0,2}})([\"]{{1}}[\\d]{{0,2}})([/]{{1}}[\\d]{{0,2}})|"
                                         + $"([\\d]{{0,7}})([,.]{{1}}[\\d]{{0,7}})?$";
            editViewModel.NumericKeyPad = true;
            var rangeValidator = DrawController.GetRangeValidator(type, NumberLocalization);
            string titleId = GetDialogTitle(type);

            EditDialogViewModel = new DialogEditMeasurementViewModel(
                () => NumericInputDialogDoneAction(editViewModel.Text, rangeValidator, type, selectedPolygon, selectedSketchLine),
                () => InputDialogCancelAction(type),
                () => TextInputDialogRemoveAction(type),
                titleId, MeasureType.Length, rangeValidator, "sketch.draw.dialog.add",
                "sketch.draw.dialog.cancel", "sketch.draw.dialog.remove", editViewModel);

            EditDialogViewModel.OnDismissAction = () => IsDistoMeasurementDialogOpen = false;
            NotifyShowEditMeasurementDialog(EditDialogViewModel);
        }

        private void RemoveLineMeasurement()
        {
            DrawController.RemoveMeasurement();
        }

        private void AddTextAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_Text");
            DrawController.AddText();
        }

        private void DrawSettingsAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_Text");
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSettingsModel),
                typeof(PageSettingsDrawModel), new SettingsDrawModalArgs());
        }

        protected void DrawMarkerAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_Marker");
            DrawController.DrawMarker();
        }

        private void SetupFloatingActionButtons()
        {
            // Each button reports an event name and hands the click to the sketch controller;
            // enter value also deselects the opening button and wraps the numeric input in
            // CheckMeasurment.
            BtnAddLine = new ActionButtonViewModelBase
            {
                TextId = "sketch.draw.button.line", Action = sender =>
                {
                    SendFirebaseEventWithLocationInApp("Line");
                    Model.SketchController.HandleLineButton();
                }
            };

            BtnAddArea = new ActionButtonViewModelBase
            {
                TextId = "sketch.draw.button.area", Action = sender =>
                {
                    SendFirebaseEventWithLocationInApp("Area");
                    Model.SketchController.HandleAreaButton();
                }
            };

            BtnAddOpening = new ActionButtonViewModelBase
            {
                TextId = "sketch.draw.button.opening", Action = _ => Model.SketchController.HandleWallOpeningButton()
            };

            BtnEnterValue =
                new ActionButtonViewModelBase
                {
                    TextId = "sketch.draw.button.enter", Action = _ =>
                    {
                        SendFirebaseEventWithLocationInApp("EnterValue");
                        BtnAddOpening.Selected = false;
                        CheckMeasurment(() => GetNumericMeasurementInput(EMeasurementType.PolygonLineMeasurement));
                    }
                };
        }

        private void ShowWallOpeningMeasurementDialog(EMeasurementType type)
        {
            // Offers device measurement or typed input for one opening field; only width, height
            // and distance from ground have titles, any other type throws before the dialog is
            // shown. The cancel action does nothing.
            var listItems = new List<DialogListItemViewModel> {
                new DialogListItemViewModel("sketch.draw.dialog.disto.jarvis", GetImageId("ic_spinner"), AppContext.TextLocalization,
                    () => GetDistoMeasurement(type, true)),
                new DialogListItemViewModel("sketch.draw.dialog.enter_value", GetImageId("ic_textcursor"), AppContext.TextLocalization,
                    () => GetWallOpeningMeasurementInput(type))
            };

            string titleId;

            switch (type)
            {
                case EMeasurementType.WallOpeningWidth:
                    titleId = "sketch.draw.dialog.define_width";
                    break;
                case EMeasurementType.WallOpeningHeight:
                    titleId = "sketch.draw.dialog.define_height";
                    break;
                case EMeasurementType.WallOpeningDistFromGround:
                    titleId = "sketch.draw.dialog.define_dist_ground";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            ListDialogVm = new DialogListViewModel(titleId, "",
                "sketch.draw.dialog.cancel", listItems, AppContext.TextLocalization, () => { });

            NotifyShowListDialog(ListDialogVm);
        }

        private void ShowRoomHeightDialog()
        {
            // Ends up true, so the device option opens the measurement dialog with device use on.
            bool shouldUseDisto = false;

            shouldUseDisto = true;

            var type = EMeasurementType.RoomHeight;

            // Cancelling goes through InputDialogCancelAction for RoomHeight.
            var listItems = new List<DialogListItemViewModel> {
                new DialogListItemViewModel("sketch.draw.dialog.disto.jarvis", GetImageId("ic_spinner"), AppContext.TextLocalization, () => GetDistoMeasurement(type, shouldUseDisto)),
                new DialogListItemViewModel("sketch.draw.dialog.enter_value", GetImageId("ic_textcursor"), AppContext.TextLocalization, () => GetNumericMeasurementInput(type))
            };

            ListDialogVm = new DialogListViewModel("sketch.draw.dialog.define_height", string.Empty,
                "sketch.draw.dialog.cancel", listItems, AppContext.TextLocalization, () => InputDialogCancelAction(type));


            NotifyShowListDialog(ListDialogVm);
        }

        private void ShowMeasurementDialog(EMeasurementType type, bool isMeasured)
        {
            var listItems = new List<DialogListItemViewModel>();

            // A measured value can only be removed from this list; an unmeasured one can be
            // measured by device or typed in.
            if (isMeasured)
            {
                listItems.Add(new DialogListItemViewModel("sketch.draw.dialog.remove_measurement", GetImageId("ic_trash"),
                    AppContext.TextLocalization, RemoveLineMeasurement));
            }
            else
            {
                listItems.AddRange(new List<DialogListItemViewModel> {
                    new DialogListItemViewModel("sketch.draw.dialog.disto.jarvis", GetImageId("ic_spinner"), AppContext.TextLocalization,
                        () => GetDistoMeasurement(type, true)),
                    new DialogListItemViewModel("sketch.draw.dialog.enter_value", GetImageId("ic_textcursor"), AppContext.TextLocalization,
                        () => GetNumericMeasurementInput(type))
                });
            }

            ListDialogVm = new DialogListViewModel("sketch.draw.dialog.define_length", string.Empty,
                "sketch.draw.dialog.cancel", listItems, AppContext.TextLocalization, () => InputDialogCancelAction(type));

            NotifyShowListDialog(ListDialogVm);
        }

        private void OnDistanceReceived(object sender, DistanceEventArgs e)
        {
            // Each distance is stored on the model and forwarded through DistanceReceived; it is
            // also written to the line selected in EvaluateToolbar unless a measurement dialog is
            // open.
            NotifyPlayInAppSound(SoundsType.MeasureTransfer);

            Model.AddMeasurement(e.DistanceInMeters);
            DistanceReceived?.Invoke(this, e.DistanceInMeters);

            if (!IsDistoMeasurementDialogOpen && _selectedLine != null)
            {
                AddMeasurementToLine(_selectedLine, e.DistanceInMeters);
            }
        }

        protected override void SwitchStateChanged(bool newState)
        {
            // The switch's new state is saved as the onboarding.sketch_plan setting.
            Model.SettingsService.SetSettingValue("onboarding.sketch_plan", newState);
        }

        private void HandleMyDeviceConnection(EMeasurementType type)
        {
            // Stays null when no fitting builder, polygon or line exists, and
            // GoToMyDevicesWithSketchArgs then does nothing.
            ReferenceDataContainer container = null;

            switch (type)
            {
                case EMeasurementType.RoomHeight:
                    if (Model.SketchController.SketchDrawController.IsPolygonLineBuilderActive)
                    {
                        DrawingSketchPolygon poly = Model.DrawingSketchPolygon;
                        DrawingSketchLine line = Model.SelectedSketchLine;
                        if (poly != null && line != null)
                        {
                            // Room height needs the polygon line builder plus a selected polygon
                            // and line.
                            container = new JarvisSketchRoomHeightReference(poly, line);
                        }
                    }
                    break;

                case EMeasurementType.WallOpeningWidth:
                case EMeasurementType.WallOpeningHeight:
                case EMeasurementType.WallOpeningDistFromGround:
                case EMeasurementType.WallOpeningStart:
                case EMeasurementType.WallOpeningEnd:
                    if (Model.SketchController.SketchDrawController.IsWallOpeningBuilderActive)
                    {
                        var opening = ((WallOpeningBuilder)DrawController.ActiveBuilder).SketchWallOpening;

                        container = Model.GetWallOpeningReferenceForMyDevices(opening, type);

                        // For width, height and distance from ground the wall opening dialog is
                        // closed before leaving the page; start and end distances leave it open.
                        if (type != EMeasurementType.WallOpeningStart
                            && type != EMeasurementType.WallOpeningEnd)
                        {
                            NotifyCloseWallOpeningDialog();
                        }
                    }
                    break;

                default:
                    // Unsupported types are logged and no navigation happens.
                    Logger.Error($"GetDistoMeasurement in PageJarvis: Type {type} is not provided");
                    return;
            }

            GoToMyDevicesWithSketchArgs(container);
        }

        private void OnShowWallOpeningDialog(object sender, EventArgs e)
        {
            // The flag is set before the dialog is attempted, even when DisplayWallOpeningDialog
            // only shows a toast.
            ShouldOpenWallOpeningDialog = true;
            DisplayWallOpeningDialog();
        }

        private void EvaluateAdditionalSketchToolbar()
        {
            // Both items default to visible when no sketch is active.
            bool visibilityP2P = true;
            bool visibility3D = true;

            var sketch = Model.SketchService.ActiveSketch;
            if (Model != null && sketch != null)
            {
                var sketchType = sketch.SketchType;
                // P2P needs a Plan, Facade or Excavation sketch that can be edited as P2P or
                // relocated; 3D is hidden only for Facade. Example: a SketchOnPlan sketch hides
                // P2P and shows 3D.
                visibilityP2P = (sketchType == SketchType.Plan || sketchType == SketchType.Facade || sketchType == SketchType.Excavation)
                                && (Model.CanEditP2pSketch || Model.RelocationPossible);
                visibility3D = sketchType != SketchType.Facade;

                // The export menu is rebuilt for the current sketch type whenever these items are
                // evaluated.
                UpdateExportToolBarItems();
            }

            ItemP2PViewModel.Visibility = BoolToVisibility(visibilityP2P);
            Item3DViewModel.Visibility = BoolToVisibility(visibility3D);
        }

        private void MeasureSelectionLine(WallOpeningBuilder builder)
        {
            // The left selection line maps to the start distance, every other state to the end
            // distance.
            if (builder.State == WallOpeningBuilder.WallOpeningBuilderState.LeftSelectionLine)
            {
                ShowMeasurementDialog(EMeasurementType.WallOpeningStart, false);
            }
            else
            {
                ShowMeasurementDialog(EMeasurementType.WallOpeningEnd, false);
            }
        }

        private bool ParseTextInputMeasurement(string inputText, out double value, EMeasurementType type)
        {
            // A comma becomes a point and parsing uses the invariant culture with only a decimal
            // point allowed, so signs and thousands separators fail. Example: " 2,5 " becomes 2.5;
            // "-1" fails and shows the invalid input toast.
            var parsedText = inputText.Trim().Replace(",", ".");
            value = Double.NaN;

            bool success = Double.TryParse(parsedText, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture,
                out double parsedValue);

            if (success)
            {
                // Zero counts only for start and end distances; other types need a positive value,
                // and a parsed but rejected value returns false without a toast. Example: "0" with
                // RoomHeight returns false silently.
                bool isDistanceMeasurement =
                    (type == EMeasurementType.WallOpeningStart ||
                     type == EMeasurementType.WallOpeningEnd) &&
                    parsedValue >= 0;

                if (!double.IsNaN(parsedValue) && (parsedValue > 0 || isDistanceMeasurement))
                {
                    // The parsed number goes through NumberLocalization.GetDelocalizedValue as a
                    // length before it is returned.
                    value = NumberLocalization.GetDelocalizedValue(parsedValue, MeasureType.Length);
                    return true;
                }
            }
            else
            {
                ShowLocalizedToast("sketch.draw.dialog.invalid_input");
            }

            return false;
        }

        private void WallOpeningDoneAction()
        {
            // Writes the edited opening back and finishes the builder if it still needs
            // modification.
            DrawingSketchWallOpening sketchWallOpening = WallOpeningDialogViewModel.WallOpening;
            DrawController.SetWallOpeningProperty(sketchWallOpening);

            if (DrawController.NeedModify)
            {
                DrawController.Done();
            }
        }

        private void WallOpeningBackAction()
        {
            // Undo runs before the dialog's opening is written back, and the toolbar is
            // reevaluated at the end because the builder state may have changed.
            DrawController.Undo(false);

            DrawingSketchWallOpening sketchWallOpening = WallOpeningDialogViewModel.WallOpening;
            DrawController.SetWallOpeningProperty(sketchWallOpening);

            if (DrawController.NeedModify)
            {
                DrawController.Done();
            }

            EvaluateToolbar();
        }

        private string GetDialogTitle(EMeasurementType type)
        {
            string titleId;
            // Start and end distances share the length title with polygon lines; any other type
            // throws.
            switch (type)
            {
                case EMeasurementType.PolygonLineMeasurement:
                case EMeasurementType.WallOpeningStart:
                case EMeasurementType.WallOpeningEnd:
                    titleId = "sketch.draw.dialog.enter_length";
                    break;
                case EMeasurementType.RoomHeight:
                    titleId = "sketch.draw.dialog.enter_room_height";
                    break;
                case EMeasurementType.WallOpeningWidth:
                    titleId = "sketch.draw.dialog.enter_width";
                    break;
                case EMeasurementType.WallOpeningHeight:
                    titleId = "sketch.draw.dialog.enter_height";
                    break;
                case EMeasurementType.WallOpeningDistFromGround:
                    titleId = "sketch.draw.dialog.enter_dist_ground";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return titleId;
        }

        private string GetDefaultValue(EMeasurementType type)
        {
            // NaN means no known value and becomes an empty prefill; polygon lines use the
            // selected line's measurement only while the line builder is active.
            var value = Double.NaN;

            switch (type)
            {
                case EMeasurementType.PolygonLineMeasurement:
                    if (DrawController.IsPolygonLineBuilderActive)
                    {
                        var builder = DrawController.ActiveBuilder as SketchPolygonLineBuilder;
                        value = builder.SelectedLine.Measurement;
                    }

                    break;
                case EMeasurementType.RoomHeight:
                    value = DrawController.GetRoomHeight();
                    break;
                case EMeasurementType.WallOpeningWidth:
                case EMeasurementType.WallOpeningHeight:
                case EMeasurementType.WallOpeningDistFromGround:
                case EMeasurementType.WallOpeningEnd:
                case EMeasurementType.WallOpeningStart:
                    value = GetWallopeningDefaultValue(type);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The custom format "####.##" rounds to at most two decimals without trailing zeros,
            // using the current culture's separator. Example: 2.5 gives "2.5" and 3.456 gives
            // "3.46".
            return !double.IsNaN(value) ? value.ToString("####.##") : "";
        }

        private double GetWallopeningDefaultValue(EMeasurementType type)
        {
            // An inactive builder or one that is not a WallOpeningBuilder yields NaN; types
            // outside the five opening fields throw.
            if (DrawController.IsWallOpeningBuilderActive)
            {
                if (!(DrawController.ActiveBuilder is WallOpeningBuilder builder))
                {
                    return Double.NaN;
                }

                switch (type)
                {
                    case EMeasurementType.WallOpeningWidth:
                        return builder.SketchWallOpening.Width;
                    case EMeasurementType.WallOpeningHeight:
                        return builder.SketchWallOpening.Height;
                    case EMeasurementType.WallOpeningDistFromGround:
                        return builder.SketchWallOpening.DistanceFromGround;
                    case EMeasurementType.WallOpeningEnd:
                        return builder.SketchWallOpening.DistanceFromEnd;
                    case EMeasurementType.WallOpeningStart:
                        return builder.SketchWallOpening.DistanceFromStart;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return Double.NaN;
        }

        private SketchViewModel CreateViewModel()
        {
            // Creates the instance once; later calls return the same object.
            if (_viewModel == null)
            {
                _viewModel = new SketchOnGridViewModel();
            }

            return _viewModel;
        }

        private void GoToMyDevices()
        {
            AppContext.TryActivateModulePage(typeof(ModuleMyDevicesModel),
                typeof(PageDevicesOverviewModel), new DevicesOverviewArgs(true));
        }

        private void GoToMyDevicesWithSketchArgs(ReferenceDataContainer container)
        {
            // A null container leaves the user on this page.
            if (container != null)
            {
                AppContext.TryActivateModulePage(typeof(ModuleMyDevicesModel), typeof(PageDevicesOverviewModel),
                    new DevicesOverviewMeasureSketchArgs(container));
            }
        }

        /// <summary>
        /// Page activation is posted to the UI thread of the application's active activity.
        /// </summary>
        private void OpenSmartRoom()
        {
            ((DistoApplication)Android.App.Application.Context).ActiveActivity
            .RunOnUiThread(() =>
            {
                AppContext.TryActivatePage(typeof(PageSmartRoomModel), new MenuActivationArgs(), true);
            });
        }

        private void OnHiddenCornerFinished(object sender, bool success)
        {
            // Success returns to the default toolbar; failure keeps the hidden corner toolbar and
            // asks for a correct point.
            if (success)
            {
                Toolbar.SetViewModel(_defaultToolbar);
            }
            else
            {
                var dialogVm = new MessageDialogViewModel("sketch.draw.hidden_corner.dialog.select_correct_point.title",
                    "sketch.draw.hidden_corner.dialog.select_correct_point.message", "dialog.ok", true);

                HiddenCornerDialogEvent?.Invoke(this, dialogVm);
            }
        }

        private void ShowLeavingDialog(Action canLeaveAction)
        {
            string titleText;

            // The title depends on sketch type; an unlisted type is logged at debug level and gets
            // an empty title id.
            switch (Model.SketchService.ActiveSketch.SketchType)
            {
                case SketchType.Facade:
                    titleText = "sketch.measure.confirm_cancel.title_facade";
                    break;
                case SketchType.SketchOnPlan:
                case SketchType.Plan:
                    titleText = "sketch.measure.confirm_cancel.title_plan";
                    break;
                case SketchType.Excavation:
                    titleText = "sketch.measure.confirm_cancel.title_excavation";
                    break;
                case SketchType.Measure3D:
                    titleText = "sketch.measure.confirm_cancel.title_measure_3d";
                    break;
                default:
                    Logger.Debug("Sketch Type is wrong: " + Model.SketchService.ActiveSketch.SketchType);
                    titleText = String.Empty;
                    break;
            }

            var viewModel = GetCancelMeasureDialogViewModel(canLeaveAction, titleText);
            NotifyShowYesNoDialog(viewModel);
        }

        private YesNoDialogViewModel GetCancelMeasureDialogViewModel(Action defaultBackPressAction, string titleTextId)
        {
            YesNoDialogViewModel viewModel;

            // Sketches that can be relocated get the measure_3d texts; both variants do nothing on
            // the first action and run the leave action on the second.
            if (Model.RelocationPossible)
            {
                viewModel = new YesNoDialogViewModel(() => { }, defaultBackPressAction,
                    titleTextId, "sketch.measure_3d.confirm_cancel.description",
                    "sketch.measure_3d.confirm_cancel.cancel", "sketch.measure_3d.confirm_cancel.confirm");
            }
            else
            {
                viewModel = new YesNoDialogViewModel(() => { }, defaultBackPressAction,
                    titleTextId, "sketch.measure.confirm_cancel.description",
                    "sketch.measure.confirm_cancel.cancel", "sketch.measure.confirm_cancel.confirm");
            }

            return viewModel;
        }

        private void ExportToJpg()
        {
            // Each export method passes its own event name to the export helper.
            _jarvisExportHelper.ExportToJpg("Tools_JPGexport");
        }

        private void BasicExportToPdf()
        {
            _jarvisExportHelper.BasicExportToPdf("Tools_PDFexportBasic");
        }

        private void ProExportToPdf()
        {
            _jarvisExportHelper.ProExportToPdf("Tools_PDFexport");
        }

        private void ExportTo2ddxf()
        {
            _jarvisExportHelper.ExportTo2ddxf("Tools_2DdxfExport");
        }
 
        private void ExportTo3ddxf()
        {
            _jarvisExportHelper.ExportTo3ddxf("Tools_3DdxfExport");
        }

        private void ExportToRawDdxf()
        {
            _jarvisExportHelper.ExportTo3DDdxf("Tools_RawDxfExport");
        }

        private void ExportTo2ddwg()
        {
            _jarvisExportHelper.ExportTo2ddwg("Tools_2DdwgExport");
        }

        private void ExportTo3Dddwg()
        {
            _jarvisExportHelper.ExportTo3Dddwg("Tools_3DdwgExport");
        }

        private void ExportToRawDdwg()
        {
            _jarvisExportHelper.ExportTo3DDdwg("Tools_RawDwgExport");
        }

        private void SetupDefaultToolbar()
        {
            _defaultToolbar = new ToolbarViewModel();
            _exportToolBarItems = new List<IToolbarItemViewModelBase>();

            // The export entry exists only when IsExportVisible is true at construction; its menu
            // is filled later by UpdateExportToolBarItems.
            if (IsExportVisible())
            {
                _defaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel(0, "document.button.export",
                    GetImageId("ic_export"))
                    {
                        SubItems = _exportToolBarItems
                    });
            }

            // Tools menu: draw settings, text, marker, tag editing and moving the document into a
            // project.
            _defaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel(2, "sketch.draw.button.tools",
                GetImageId("ic_image_edit"))
            {
                SubItems = new List<IToolbarItemViewModelBase>
                {
                    new ToolbarImageTextItemViewModel(1, "settings.draw_settings",
                        GetImageId("ic_draw_setting"))
                    {
                        Action = DrawSettingsAction
                    },
                    new ToolbarDividerViewModel(),
                    new ToolbarImageTextItemViewModel(1, "sketch.draw.button.text",
                        GetImageId("ic_text"))
                        {
                            Action = AddTextAction
                        },
                    new ToolbarImageTextItemViewModel(2, "sketch.draw.button.marker",
                        GetImageId("ic_marker"))
                        {
                            Action = DrawMarkerAction
                        },
                    new ToolbarDividerViewModel(),
                    new ToolbarImageTextItemViewModel(5, "sketch.draw.button.edit_tags",
                            GetImageId("ic_tags"))
                    {
                        Action = EditItemTagsAction
                    },
                    new ToolbarImageTextItemViewModel(3, "sketch.draw.button.move_to_project",
                        GetImageId("ic_move_to_proj"))
                    {
                        Action = MoveToProjectAction
                    }
                }
            });

            _defaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel(3,
                "sketch.draw.button.undo", GetImageId("ic_undo"))
            {
                Action = () => UndoAction()
            });

            // Starting a new sketch first asks about the current project when there is one.
            _defaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel(3,
                "sketch.draw.button.new", GetImageId("ic_sketch_white"))
            {
                Action = () =>
                {
                    SendFirebaseEventWithLocationInApp("New");
                    EvaluateProjectAndStartNewSketch();
                }
            });
        }

        private void UpdateExportToolBarItems()
        {
            // The purchase helper receives the current app context before it is queried.
            InAppPurchaseHelper.Instance().AddAppContext(AppContext);
            // EnabledPurchase is true while the matching feature is not purchased: JpgPdfExport
            // for PDF pro, CadExport for every DXF and DWG item; JPG and basic PDF carry no flag.
            bool enabledProExport = !InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.JpgPdfExport);
            bool enabledAdditionalExports = !InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.CadExport);
            var configData = AppConfigManager.AppConfig.ConfigData;

            var toolbarDivider = new ToolbarDividerViewModel();

            var menuItemJpeg = new ToolbarImageTextItemViewModel(2, "sketch.draw.button.export_to_jpg",
                GetImageId("ic_export_jpeg")) { Action = ExportToJpg };
            var menuItemPdfBasic = new ToolbarImageTextItemViewModel(2,
                "sketch.draw.button.export_to_pdf_basic",
                GetImageId("ic_export_pdf")) { Action = BasicExportToPdf };
            var menuItemPdfPro = new ToolbarImageTextItemViewModel(1, "export.pdf.pro",
                GetImageId("ic_export_pdf")) { EnabledPurchase = enabledProExport, Action = ProExportToPdf };
            var menuItem2dDxf = new ToolbarImageTextItemViewModel(3,
                "sketch.draw.button.export_to_2ddxf",
                GetImageId("ic_export_dxf")) { EnabledPurchase = enabledAdditionalExports, Action = ExportTo2ddxf };
            var menuItem3dDxf = new ToolbarImageTextItemViewModel(5,
                "sketch.draw.button.export_to_3ddxf",
                GetImageId("ic_export_dxf")) { EnabledPurchase = enabledAdditionalExports, Action = ExportTo3ddxf };
            var menuItemRowDxf = new ToolbarImageTextItemViewModel(7,
                "sketch.draw.button.export_to_rawdxf",
                GetImageId("ic_export_dxf")) { EnabledPurchase = enabledAdditionalExports, Action = ExportToRawDdxf };
            var menuItem2dDwg = new ToolbarImageTextItemViewModel(4,
                "sketch.draw.button.export_to_2ddwg",
                GetImageId("ic_export_dwg")) { EnabledPurchase = enabledAdditionalExports, Action = ExportTo2ddwg };
            var menuItem3dDwg = new ToolbarImageTextItemViewModel(6,
                "sketch.draw.button.export_to_3ddwg",
                GetImageId("ic_export_dwg")) { EnabledPurchase = enabledAdditionalExports, Action = ExportTo3Dddwg };
            var menuItemRowDwg = new ToolbarImageTextItemViewModel(8,
                "sketch.draw.button.export_to_rawdwg",
                GetImageId("ic_export_dwg")) { EnabledPurchase = enabledAdditionalExports, Action = ExportToRawDdwg };

            // Rebuilt from scratch on each call; each item needs its configuration flag and, for
            // CAD items and dividers, a sketch type that allows it.
            _exportToolBarItems.Clear();

            // Example: Excavation keeps only JPG and PDF items and no dividers; Facade adds 2D and
            // raw CAD but not 3D; Plan allows all; other types allow 2D and 3D but not raw.
            bool isAustraliaComplianceExport = SketchType == SketchType.Excavation;
            bool isFacadeExport = SketchType == SketchType.Facade;
            bool is2DExport = !isAustraliaComplianceExport;
            bool is3DExport = !isAustraliaComplianceExport && !isFacadeExport;
            bool isRowExport = SketchType == SketchType.Plan || isFacadeExport;

            if (configData.IncludedExport.GetValueOrDefault("jpgExport", false))
            {
                AddExportItem(menuItemJpeg, true);
            }

            if (configData.IncludedExport.GetValueOrDefault("pdfBasicExport", false))
            {
                AddExportItem(menuItemPdfBasic, true);
            }

            if (configData.IncludedExport.GetValueOrDefault("pdfProExport", false))
            {
                AddExportItem(menuItemPdfPro, true);
            }

            // The same divider instance may be added twice, between PDF and DXF and again between
            // DXF and DWG.
            if (IsDividerBetweenPdfAndDxfExportVisible(configData))
            {
                AddExportItem(toolbarDivider, !isAustraliaComplianceExport);
            }

            if (configData.IncludedExport.GetValueOrDefault("dxf2DExport", false))
            {
                AddExportItem(menuItem2dDxf, is2DExport);
            }

            if (configData.IncludedExport.GetValueOrDefault("dxf3DExport", false))
            {
                AddExportItem(menuItem3dDxf, is3DExport);
            }

            if (configData.IncludedExport.GetValueOrDefault("dxfRowExport", false))
            {
                AddExportItem(menuItemRowDxf, isRowExport);
            }

            if (isDividerBetweenDxfAndDwgExportVisible(configData))
            {
                AddExportItem(toolbarDivider, !isAustraliaComplianceExport);
            }

            if (configData.IncludedExport.GetValueOrDefault("dwg2DExport", false))
            {
                AddExportItem(menuItem2dDwg, is2DExport);
            }

            if (configData.IncludedExport.GetValueOrDefault("dwg3DExport", false))
            {
                AddExportItem(menuItem3dDwg, is3DExport);
            }

            if (configData.IncludedExport.GetValueOrDefault("dwgRowExport", false))
            {
                AddExportItem(menuItemRowDwg, isRowExport);
            }
        }

        private static bool isDividerBetweenDxfAndDwgExportVisible(AppConfigurationData configData)
        {
            // True when both neighbouring groups have at least one item switched on in the
            // configuration; sketch type only matters at the call.
            return (configData.IncludedExport.GetValueOrDefault("dxf2DExport", false)
                    || configData.IncludedExport.GetValueOrDefault("dxf3DExport", false)
                    || configData.IncludedExport.GetValueOrDefault("dxfRowExport", false))
                   && (configData.IncludedExport.GetValueOrDefault("dwg2DExport", false)
                           || configData.IncludedExport.GetValueOrDefault("dwg3DExport", false)
                           || configData.IncludedExport.GetValueOrDefault("dwgRowExport", false));
        }

        private static bool IsDividerBetweenPdfAndDxfExportVisible(AppConfigurationData configData)
        {
            return (configData.IncludedExport.GetValueOrDefault("jpgExport", false)
                    || configData.IncludedExport.GetValueOrDefault("pdfBasicExport", false)
                    || configData.IncludedExport.GetValueOrDefault("pdfProExport", false))
                   && (configData.IncludedExport.GetValueOrDefault("dxf2DExport", false)
                       || configData.IncludedExport.GetValueOrDefault("dxf3DExport", false)
                       || configData.IncludedExport.GetValueOrDefault("dxfRowExport", false));
        }

        private void AddExportItem(IToolbarItemViewModelBase item, bool shouldAddItem)
        {
            if (shouldAddItem)
            {
                _exportToolBarItems.Add(item);
            }
        }

        private void SetupWallOpeningPlaceToolbar()
        {
            // Holds only a cancel item.
            _wallOpeningPlaceToolbar = new ToolbarViewModel();
            _wallOpeningPlaceToolbar.AddLeftItem(new ToolbarImageTextItemViewModel
                (1, "sketch.draw.button.cancel", GetImageId("ic_delete"))
            {
                Action = () => DrawController.Cancel()
            });
        }

        private void SetupWallOpeningEditToolbar()
        {
            // Cancel on the left; rotate, modify, delete and undo on the right.
            _wallOpeningEditToolbar = new ToolbarViewModel() { ShowMenuButton = false };
            _wallOpeningEditToolbar.AddLeftItem(new ToolbarImageTextItemViewModel
                (1, "sketch.draw.button.cancel", GetImageId("ic_delete"))
            {
                Action = () => DrawController.Cancel()
            });
            _wallOpeningEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                (2, "sketch.draw.button.rotate", GetImageId("ic_rotate"))
            {
                Action = () => DrawController.Rotate()
            });
            _wallOpeningEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                    (3, "sketch.draw.button.modify",
                    GetImageId("ic_modify"))
            {
                Action = DisplayWallOpeningDialog
            });
            _wallOpeningEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                (5, "sketch.draw.button.delete", GetImageId("ic_trash"))
            {
                Action = () => RemoveAction()
            });
            _wallOpeningEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                (4, "sketch.draw.button.undo",
                    GetImageId("ic_undo")) { Action = () => UndoAction() });
        }

        private void SetupPolygonEditToolbar()
        {
            // The left item uses the cancel text id but finishes the current edit with Done.
            _polygonEditToolbar = new ToolbarViewModel() { ShowMenuButton = false };
            _polygonEditToolbar.AddLeftItem(new ToolbarImageTextItemViewModel(1,
                  "sketch.draw.button.cancel", GetImageId("ic_delete"))
            {
                Action = () => DrawController.Done()
            });

            var edit = new ToolbarImageTextItemViewModel(3, "sketch.draw.button.tools",
                  GetImageId("ic_image_edit"))
            {
                SubItems = new List<IToolbarItemViewModelBase>
                {
                    new ToolbarImageTextItemViewModel(3,
                        "sketch.draw.button.modify", GetImageId("ic_modify"))
                        {
                            Action = EvaluatePropertyDialog
                        }
                }
            };

            // These items are kept in fields so EvaluateToolbar can toggle them for each
            // selection.
            _itemAddPoint = new ToolbarImageTextItemViewModel(2, "sketch.draw.button.point",
                  GetImageId("ic_linepoint"))
            {
                Action = () =>
                {
                    SendFirebaseEventWithLocationInApp("Point");
                    DrawController.AddPoint();
                }
            };

            edit.SubItems.Add(_itemAddPoint);

            _itemRemoveMeasurement =
                new ToolbarImageTextItemViewModel(3,
                      "sketch.draw.button.remove_measurement", GetImageId("ic_trash"))
                {
                    Action = () =>
                    {
                        SendFirebaseEventWithLocationInApp("RemoveMeasurment");
                        DrawController.RemoveMeasurement();
                    }
                };

            edit.SubItems.Add(_itemRemoveMeasurement);

            _itemRoomHeight = new ToolbarImageTextItemViewModel(4, "sketch.draw.button.room_height",
                  GetImageId("ic_room_height")) { Action = ShowRoomHeightDialog };
            edit.SubItems.Add(_itemRoomHeight);

            _polygonEditToolbar.AddRightItem(edit);

            _itemIntersection = new ToolbarImageTextItemViewModel(
                1, "sketch.draw.button.intersect", GetImageId("ic_intersect"))
            {
                Action = TryIntersect
            };

            _itemHiddenCorner = new ToolbarImageTextItemViewModel(
                2, "sketch.draw.button.hidden_corner", GetImageId("ic_hidden_corner"))
            {
                Action = TryHiddenCorner
            };

            _intersectionsToolbarItem = new ToolbarImageTextItemViewModel
                    (2, "sketch.draw.button.intersect", GetImageId("ic_intersect"))
            {
                SubItems = new List<IToolbarItemViewModelBase> { _itemIntersection, _itemHiddenCorner }
            };

            _polygonEditToolbar.AddRightItem(_intersectionsToolbarItem);

            // Delete is added only for an initialized sketch and hidden for excavation sketches;
            // since this toolbar is rebuilt on resume, the check repeats there.
            if (Model.IsSketchInitialized)
            {
                _polygonEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                        (5, "sketch.draw.button.delete", GetImageId("ic_trash"))
                {
                    Visibility = Model.IsSketchTypeExavation ? VisibilityStates.Collapsed : VisibilityStates.Visible,
                    Action = () => RemoveAction()
                });
            }

            _polygonEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                    (4, "sketch.draw.button.undo", GetImageId("ic_undo"))
            { Action = () => UndoAction() });
        }

        private void TryHiddenCorner()
        {
            // A P2P line needs confirmation first; the cancel side does nothing.
            if (DrawController.IsP2pLineSelected)
            {
                var dialogVm = new YesNoDialogViewModel(() => { },
                    HiddenCornerAction, "sketch.draw.hidden_corner_p2p.title",
                    "sketch.draw.hidden_corner_p2p.description", "general.cancel", "dialog.ok");

                NotifyShowYesNoDialog(dialogVm);
            }
            else
            {
                HiddenCornerAction();
            }
        }

        private void TryIntersect()
        {
            if (DrawController.IsP2pLineSelected)
            {
                var dialogVm = new YesNoDialogViewModel(() => { },
                    IntersectionAction, "sketch.draw.intersect_p2p.title",
                    "sketch.draw.intersect_p2p.description", "general.cancel", "dialog.ok");

                NotifyShowYesNoDialog(dialogVm);
            }
            else
            {
                IntersectionAction();
            }
        }

        private void SetupHiddenCornerToolbar()
        {
            // Cancelling restores the default toolbar before the controller drops the hidden
            // corner.
            _hiddenCornerToolbar = new ToolbarViewModel() { ShowMenuButton = false };
            _hiddenCornerToolbar.AddLeftItem(new ToolbarImageTextItemViewModel(1,
                "sketch.draw.button.cancel", GetImageId("ic_delete"))
            {
                Action = () =>
                {
                    Toolbar.SetViewModel(_defaultToolbar);
                    DrawController.CancelHiddenCorner();
                }
            });
        }

        private void IntersectionAction()
        {
            SendFirebaseEventWithLocationInApp("Intersect");
            DrawController.Intersect();
        }

        private void HiddenCornerAction()
        {
            SendFirebaseEventWithLocationInApp("HiddenCorner");
            // Saves the selected line, switches to the hidden corner toolbar and explains the next
            // step; the result arrives through OnHiddenCornerFinished.
            DrawController.SaveHiddenCornerLine();
            Toolbar.SetViewModel(_hiddenCornerToolbar);

            var dialogVm = new MessageDialogViewModel("sketch.draw.hidden_corner.dialog.title",
                "sketch.draw.hidden_corner.dialog.message", "dialog.ok", true);
            HiddenCornerDialogEvent?.Invoke(this, dialogVm);
        }

        private void SetAdditionalSketchToolbar()
        {
            // P2P opens the excavation page for excavation sketches and the P2P page otherwise.
            ItemP2PViewModel = new SketchToolbarItemViewModelBase
            {
                TextId = "sketch.toolbar.p2p_measure",
                Action = o =>
                {
                    SendFirebaseEventWithLocationInApp("View_P2P");
                    Type p2pModel;

                    if (Model.SketchService.ActiveSketch.SketchType == SketchType.Excavation)
                    {
                        p2pModel = typeof(PageExcavationModel);
                    }
                    else
                    {
                        p2pModel = typeof(PageJarvisP2PModel);
                    }
                    AppContext.TryActivatePage(p2pModel, ActivationArgs.Empty, true);
                }
            };

            // The sketch item starts selected and has no action.
            ItemSketchViewModel = new SketchToolbarItemViewModelBase
                    { TextId = "sketch.toolbar.sketch", Selected = true };

            Item3DViewModel = new SketchToolbarItemViewModelBase
            {
                TextId = "sketch.toolbar.3d",
                Action = o =>
                {
                    SendFirebaseEventWithLocationInApp("View_3D");
                    // The flag is set before the empty check, so it stays set even when the
                    // empty-sketch toast stops navigation.
                    ModuleOnboardingsAlreadyShown = true;

                    if (Model.SketchService.IsSketchEmpty)
                    {
                        ShowLocalizedToast("sketch_plan.3d.empty_sketch");
                        return;
                    }

                    // Organiser arguments are used only for sketches opened from the organiser
                    // that are not new.
                    ActivationArgs args = Model.IsFromOrganiser && !Model.IsNewSketch
                        ? new FromOrganiserActivationArgs() : ActivationArgs.Empty;
                    AppContext.TryActivatePage(typeof(PageJarvisSketch3DModel), args, true);
                }
            };
        }
    }
}
