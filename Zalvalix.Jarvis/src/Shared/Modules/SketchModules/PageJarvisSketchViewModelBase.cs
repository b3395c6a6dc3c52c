/*
 * Provides the shared view-model logic for sketch pages. It turns draw-controller state, device
 * events and user input into dialog view models, raises them through events for the view to show,
 * and routes dialog results back into the draw controller or the model. Measurements from the
 * device and from drag-and-drop both go through AddMeasurementToLine, which refuses point-to-point
 * lines and asks before overwriting a measured line. Typed numeric input goes to the abstract
 * NumericInputDialogAction. Derived classes supply parsing, toolbar evaluation and floating
 * buttons, and the Setup...Toolbar methods fill the shared toolbar fields. Tag editing, text
 * labels, markers and export prompts build their dialogs here and loop back into each other
 * through callbacks.
 */
using ApplicationData = Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Tags;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture.Builder;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.AppController.Validators;
using Zalvalix.Service.SketchAndDoc.Drawing;
using System;
using System.Collections.Generic;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using System.Diagnostics.CodeAnalysis;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules
{
    /// <summary>
    /// Generic over the page model, so derived pages get their own model type while this base reads
    /// the sketch controller, devices service and document through PageJarvisSketchModel members.
    /// </summary>
    public abstract class PageJarvisSketchViewModelBase<TModel> : PageViewModel<TModel>
        where TModel : PageJarvisSketchModel
	{
	    #region Protected Members

	    /// <summary>
	    /// Sentinel for "no usable measurement". GetMeasurementAsDouble returns it for empty or
	    /// unparsable text, and AddMeasurementOnALine ignores any value equal to it.
	    /// </summary>
	    protected const double     InvalidLineMeasurement = -1;
	    /// <summary>
	    /// Line that device measurements are applied to. OnMeasurementClicked and CheckMeasurment
	    /// do nothing while it is null, and it is not assigned in this class.
	    /// </summary>
	    protected DrawingSketchLine _selectedLine;

        /// <summary>
        /// Each closed generic type has its own copy of this list. The static constructor appends
        /// the Bluetooth LE and storage permissions to it before any code can read it.
        /// </summary>
        public static readonly System.Collections.Generic.IList<string>
            Permissions = new System.Collections.Generic.List<string>
                              {
                                  "android.permission.ACCESS_WIFI_STATE",
                                  "android.permission.ACCESS_FINE_LOCATION",
                                  "android.permission.CHANGE_WIFI_STATE",
                                  "android.permission.ACCESS_COARSE_LOCATION"
                              };

        /// <summary>
        /// One toolbar per editing mode. The Setup methods below create the label, marker and
        /// polygon-draw toolbars; the default and polygon-edit toolbars are not created in this
        /// class.
        /// </summary>
        protected ToolbarViewModel                      _defaultToolbar;
		protected ToolbarViewModel                      _markerEditToolbar;
		protected ToolbarViewModel				        _markerPlaceToolbar;
		protected ToolbarViewModel                      _polygonEditToolbar;
		protected ToolbarViewModel		                _polygonDrawToolbar;
		protected ToolbarViewModel						_labelEditToolbar;
		/// <summary>
		/// None of these three toolbar items is assigned in this class.
		/// </summary>
		protected ToolbarImageTextItemViewModel        _backButtonItem;
		protected ToolbarImageTextItemViewModel        _itemAddPoint;
		protected ToolbarImageTextItemViewModel        _itemRemoveMeasurement;

        /// <summary>
        /// Set by OnDropEvent(sender, e) and cleared by OnClickEvent and by the line-based
        /// OnDropEvent. This way a dragged measurement is applied at most once per drop, and never
        /// after a plain click.
        /// </summary>
        protected bool _dropEventOccure;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once for each closed generic type, filling that type's own Permissions list.
        /// </summary>
        static PageJarvisSketchViewModelBase()
        {
            Zalvalix.Jarvis.App.Droid.DistoApplication.AddAndroidBlePermissions(Permissions);
            Zalvalix.Jarvis.App.Droid.DistoApplication.AddStoragePermissions(Permissions);
        }

        #endregion

        #region Public Members

        public override bool ContainsGlView       => true;

        /// <summary>
        /// Area or volume text accepted from the device, held until the label builder becomes
        /// active. OnSketchLabelBuilderActive writes it into the new label and then clears it.
        /// </summary>
        protected string AreaOrVolumeReceivedValue { get; set; }

        /// <summary>
        /// Each dialog event carries a ready view model for the view to display. When no handler is
        /// attached, nothing is shown and the dialog's actions never run.
        /// </summary>
        public event EventHandler<DialogLinePropertyViewModel> ShowLinePropertyDialog;

        public event EventHandler<DialogPointPropertyViewModel> ShowPointPropertyDialog;

        public event EventHandler<YesNoDialogViewModel> ShowEnterUserInfoDialog;

        public event EventHandler<DialogEditTextViewModel> ShowEditTextDialog;

        public event EventHandler<DialogEditMeasurementViewModel> ShowEditMeasurementDialog;

        public event EventHandler<DialogTagListViewModel> ShowTagListDialog;

        public event EventHandler<DialogAddTagViewModel> OnShowAddTagDialog;

        public DialogEditTextViewModel DialogEditTextViewModel { get; protected set; }

        /// <summary>
        /// Replaced each time a measurement is sent to a point-to-point line.
        /// </summary>
        public MessageDialogViewModel CannotOverwriteP2PLineDialogViewModel { get; set; }

        public event EventHandler<YesNoDialogViewModel> OnOverwriteLineValueEvent;

        public event EventHandler<YesNoDialogViewModel> AreaOrVolumeReceivedEvent;

        public event EventHandler<MessageDialogViewModel> ShowCannotOverwriteP2PLineDialogEvent;

        public event EventHandler<YesNoDialogViewModel> ShowYesNoDialog;

        /// <summary>
        /// Re-read from the model on each access, rather than cached.
        /// </summary>
        protected ISketchDrawController DrawController => Model.SketchController.SketchDrawController;

        public event EventHandler DeviceDisconnectedEvent;
        public event EventHandler<bool> DistButtonStateEvent;

        #region ActionButton

        public ActionButtonViewModelBase BtnAddArea { get; protected set; }

        public ActionButtonViewModelBase BtnAddLine { get; protected set; }

        public ActionButtonViewModelBase BtnEnterValue { get; protected set; }

        #endregion

        protected void NotifyShowEditTextDialog(DialogEditTextViewModel vm)
        {
            ShowEditTextDialog?.Invoke(this, vm);
        }

        /// <summary>
        /// Builds an overwrite confirmation: No does nothing and Yes runs confirmAction. Without a
        /// subscriber to OnOverwriteLineValueEvent, neither action runs, so the measurement is not
        /// applied.
        /// </summary>
        protected void NotifyShowOverwriteYesNoDialog(Action confirmAction)
        {
            if (OnOverwriteLineValueEvent != null)
            {
                var viewModel = new YesNoDialogViewModel(() => { }, confirmAction,
                "overwrite_measurement", "dialog.overwrite_line_value", "general.no", "general.yes");
                OnOverwriteLineValueEvent(this, viewModel);
            }
        }

        #endregion

        #region AppLife cycle

        protected void NotifyShowEnterUserInfoDialog(YesNoDialogViewModel vm)
        {
            ShowEnterUserInfoDialog?.Invoke(this, vm);
        }

        protected void NotifyShowEditMeasurementDialog(DialogEditMeasurementViewModel vm)
        {
            ShowEditMeasurementDialog?.Invoke(this, vm);
        }

        protected void NotifyShowLinePropertyDialog(DialogLinePropertyViewModel vm)
        {
            ShowLinePropertyDialog?.Invoke(this, vm);
        }

        protected void NotifyShowPointPropertyDialog(DialogPointPropertyViewModel vm)
        {
            ShowPointPropertyDialog?.Invoke(this, vm);
        }

        /// <summary>
        /// The export dialog handler is attached only while the page is resumed. OnPause removes
        /// the same handler, so the two calls must stay paired or handlers would pile up and show
        /// duplicate dialogs.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            EvaluateBackButtonToolbarItem();
            Model.DisplayExportInfoDialog += OnDisplayExportInfoDialog;

        }

        public override void OnPause()
        {
            base.OnPause();
            Model.DisplayExportInfoDialog -= OnDisplayExportInfoDialog;
        }

        #endregion

        #region BackButtonHandling

        /// <summary>
        /// The draw controller gets the first chance to consume the back press. If it does not,
        /// false is returned (default handling) only when the page was opened from the home or work
        /// manager module. Otherwise this code itself navigates, to the work manager when the page
        /// was opened from the organiser or to the home page otherwise, and reports the press as
        /// handled. defaultBackPressAction is never called here.
        /// </summary>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            if (DrawController.HandleBackPress() == false)
            {
                // The module the page was opened from decides where back navigation leads.
                Type sourceModule = Model.BackModulePage.Module;
                if (sourceModule == typeof(ModuleJarvisHomeModel) ||
                    sourceModule == typeof(ModuleJarvisWorkManagerModel))
                {
                    // Backbutton wasn't handled by builder
                    // and sourceController was the homeController
                    // so default back button was pressed

                    // -> default back button handling
                    return false;
                }
                else if (Model.IsFromOrganiser)
                {
                    AppContext.TryActivateModule(typeof(ModuleJarvisWorkManagerModel),
                        ApplicationData.ActivationArgs.Empty);
                }
                else
                {
                    AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel), ApplicationData.ActivationArgs.Empty);
                }
            }

            return true;
        }

        #endregion

        #region DistButtonClicked

        /// <summary>
        /// Without a connected device, this opens the devices overview instead of measuring. With a
        /// device, the distance command is sent only when DeviceSupportRemoteControl is true;
        /// otherwise a localized toast is shown.
        /// </summary>
        public void OnDistButtonClicked(object sender, EventArgs e)
        {
            if (Model.DevicesService.HasConnectedDevice() == false)
            {
                AppContext.TryActivateModulePage(typeof(ModuleMyDevicesModel), typeof(PageDevicesOverviewModel),
                                                 new DevicesOverviewArgs(true));
                return;
            }
            if (DeviceSupportRemoteControl())
            {
                SendFirebaseEventWithLocationInApp("RemoteControl");
                Model.DevicesService.SendDistanceCommand();
            }
            else
            {
                ShowToast(TextLocalization.GetLocalizedText("toast.don't_support_remote_control"), false);
            }
        }

        /// <summary>
        /// Applies an incoming device measurement to the selected line. Measurements arriving with
        /// no line selected are dropped.
        /// </summary>
        public void OnMeasurementClicked(object sender, double measurement)
        {
            if (_selectedLine == null) return;

            AddMeasurementToLine(_selectedLine, measurement);
        }

        #endregion

        #region AddMeasurment

        /// <summary>
        /// Returns the derived parser's value, or InvalidLineMeasurement for null, empty or
        /// unparsable text. For example, an empty string returns -1 without calling the parser. A
        /// false parse also returns -1, whatever the parser wrote to its out value.
        /// </summary>
        protected double GetMeasurementAsDouble(string measurementStr)
        {
            var measurement = InvalidLineMeasurement;

            if (!string.IsNullOrEmpty(measurementStr) && ParseTextInputMeasurement(measurementStr, out measurement))
            {
                return measurement;
            }

            return InvalidLineMeasurement;
        }

        /// <summary>
        /// Re-selects the polygon and line the dialog was opened for by looking up their Ids in the
        /// active layer, so the numeric action works on that selection. Any exception during the
        /// lookup, including a null argument, is logged, and the value is still applied to whatever
        /// is selected at that point.
        /// </summary>
        protected void NumericInputDialogDoneAction(string inputText, NumericRangeValidator validator, EMeasurementType type, DrawingSketchPolygon drawingSketchPolygon, DrawingSketchLine drawingSketchLine)
        {
            try
            {
                var polygon = Model.SketchDrawController.ActiveLayer.Elements.GetElement(drawingSketchPolygon.Id) as DrawingSketchPolygon;
                var line = Model.SketchDrawController.ActiveLayer.Elements.GetElement(drawingSketchLine.Id) as DrawingSketchLine;
                Model.SketchDrawController.Select(polygon, line);
            }
            catch (Exception e)
            {
                Logger.Error("Can't reselect line", e);
            }

            // The validator converts the raw text. Its result goes to the derived
            // NumericInputDialogAction together with the measurement type.
            var inputMeasurement = validator.GetValue(inputText);
            NumericInputDialogAction(inputMeasurement, type);
        }

        /// <summary>
        /// Derived pages apply a numeric value for the given type. TextInputDialogRemoveAction
        /// calls this with double.NaN.
        /// </summary>
        protected abstract void NumericInputDialogAction(double measurement, EMeasurementType type);

        /// <summary>
        /// Asks before overwriting an already measured line. Both branches pass canOverwriteValue
        /// true, because the overwrite question has been settled at this point.
        /// </summary>
        protected void AddMeasurementOnLine(DrawingSketchLine selectedLine, double lineMeasurement)
        {
            if (selectedLine.IsMeasured)
            {
                NotifyShowOverwriteYesNoDialog(()=>
                {
                    AddMeasurementOnALine(selectedLine, lineMeasurement, true);
                });
            }
            else
            {
                AddMeasurementOnALine(selectedLine, lineMeasurement, true);
            }
        }

        /// <summary>
        /// Point-to-point lines are never given a new value: a message dialog is raised instead.
        /// All other lines go through the overwrite check in AddMeasurementOnLine.
        /// </summary>
        protected void AddMeasurementToLine(DrawingSketchLine selectedLine, double lineMeasurement)
        {
            if (selectedLine.IsP2PLine)
            {
                CannotOverwriteP2PLineDialogViewModel = new MessageDialogViewModel(
                  "overwrite_measurement",
                  "sketch.p2p.cannot_change_line", "sketch.p2p.ok", true);

                ShowCannotOverwriteP2PLineDialogEvent.Invoke(this, CannotOverwriteP2PLineDialogViewModel);
            }
            else
            {
                AddMeasurementOnLine(selectedLine, lineMeasurement);
            }
        }

        #endregion

        #region DrawControllerAction

        /// <summary>
        /// Sends the Firebase event, then removes the current selection through the draw
        /// controller.
        /// </summary>
        protected void RemoveAction()
        {
            SendFirebaseEventWithLocationInApp("Delete_SketchFunction");
            DrawController.Remove();
        }

        protected void UndoAction()
        {
            SendFirebaseEventWithLocationInApp("Undo");
            Model.Undo();
        }

        /// <summary>
        /// Opens the text dialog prefilled with the selected label's current text. Saving then goes
        /// through the Label branch of TextInputDialogDoneAction.
        /// </summary>
        protected void ModifyTextLabel()
        {
            SendFirebaseEventWithLocationInApp("Modify");
            var text = DrawController.GetSelectedLabelText();
            ShowTextInputDialog(text);
        }

        protected void TextInputDialogRemoveAction(EMeasurementType type)
        {
            NumericInputDialogAction(double.NaN, type);
        }

        protected void ExportToPdfAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_PDFexport");
            Model.Export(ExportType.PdfBasic);
        }

        /// <summary>
        /// Tags can only be edited for a non-empty sketch; for an empty one a toast is shown
        /// instead. EditItemTags is handed to WaitForTagStore as a callback rather than being
        /// called directly.
        /// </summary>
        protected void EditItemTagsAction()
        {
            if (Model.SketchService.IsSketchEmpty)
            {
                ShowLocalizedToast("sketch_plan.empty_sketch");
            }
            else
            {
                SendFirebaseEventWithLocationInApp("EditTags");
                Model.WaitForTagStore(EditItemTags);
            }
        }

        #endregion


        #region SketchDrawControllerEvents

        /// <summary>
        /// Refreshes the derived toolbar and the floating buttons whenever the builder state
        /// changes, so both match the active builder.
        /// </summary>
        protected void OnBuilderStateChanged(object sender, EventArgs e)
        {
            EvaluateToolbar();
            UpdateFloatingButtons();
        }

        protected abstract void DisplayLinePropertyDialog(DrawingSketchLine sketchLine);

        /// <summary>
        /// Cancelling reverts only what the dialog started. A label is cancelled and a wall-opening
        /// selection is reset. The point, marker-move, insert and P2P types leave the builder
        /// untouched, and every other type ends editing with Done. For example, cancelling a Marker
        /// description dialog is not listed in the switch, so it falls to the default branch and
        /// calls Done.
        /// </summary>
        protected void InputDialogCancelAction(EMeasurementType type)
        {
            switch (type)
            {
                case EMeasurementType.Label:
                    DrawController.Cancel();
                    break;
                case EMeasurementType.WallOpeningStart:
                case EMeasurementType.WallOpeningEnd:
                    DrawController.CancelWallOpeningSelection();
                    break;
                case EMeasurementType.AddMoveMarker:
                case EMeasurementType.AddDeletePoint:
                case EMeasurementType.InsertDirection:
                case EMeasurementType.InsertMeasurement:
                case EMeasurementType.P2PMeasurement:
                    break;
                default:
                    DrawController.Done();
                    break;
            }
        }

        /// <summary>
        /// For excavation sketches, the description is also copied to the matching 3D line. The
        /// selected line's position in the 2D polygon at InnerLinesPolygonIndex is reused as the
        /// index into the 3D polygon at the same index, so both line lists must stay in the same
        /// order. If the line is not found (index -1), only the style is set.
        /// </summary>
        protected void LineStyleDoneAction(SketchLinePropertyViewModel lineProperty)
        {
            if (Model.IsSketchTypeExavation)
            {
                var drawerLine = DrawController.ActiveBuilder.SelectedElement as DrawingSketchLine;
                if (drawerLine != null && Model.Document.Sketch.Excavation != null)
                {
                    SketchExcavation excavation = Model.Document.Sketch.Excavation;
                    var polyIndex = excavation.PolygonsSketch2D[InnerLinesPolygonIndex].PolyLines.IndexOf(drawerLine.SketchLine);
                    if (polyIndex >= 0)
                    {
                        excavation.Polygons3D[InnerLinesPolygonIndex].PolyLines[polyIndex].Description = lineProperty.LineDescription;
                    }
                }
            }
            // Style and description are applied through the draw controller for every sketch type,
            // excavation or not.
            DrawController.SetSketchLineStyle(
                lineProperty.LineColor,
                lineProperty.LineThickNess,
                lineProperty.LineLeftEnding,
                lineProperty.LineRightEnding,
                lineProperty.LineDescription);
        }

        private const int InnerLinesPolygonIndex = 1;

        /// <summary>
        /// Trims the entered text and hands it to the label or marker handler. Any other type
        /// throws ArgumentOutOfRangeException, so only Label and Marker dialogs may use this done
        /// action.
        /// </summary>
        protected void TextInputDialogDoneAction(EditTextViewModelBase viewModel, EMeasurementType type)
        {
            var text = viewModel.Text.Trim();
            switch (type)
            {
                case EMeasurementType.Label:
                    DrawController.HandleCustomText(text);
                    break;
                case EMeasurementType.Marker:
                    DrawController.HandleMarkerDescription(text);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// For UpdateUserInfo, the user is told user info is missing. No runs the export's
        /// NoAction; Yes opens the user settings page and passes YesAction along to run after
        /// returning. ExportConfirmation runs YesAction at once, and other types are ignored.
        /// </summary>
        void OnDisplayExportInfoDialog(object sender, ExportInfoDialogEventArgs args)
        {
            switch (args.Type)
            {
                case ExportInfoDialogType.UpdateUserInfo:
                    var vm = new YesNoDialogViewModel
                        (
                        args.NoAction,
                            () =>
                            {
                                AppContext.TryActivateModulePage(typeof(ModuleJarvisSettingsModel),
                                typeof(PageSettingsUserModel), new SettingsUserModalArgs()
                                {
                                    ActionAfterReturn = args.YesAction
                                });
                            },
                        "export.dialog.user_info_missing",
                        "export.dialog.enter_user_info",
                        "export.dialog.do_it_later",
                        "export.dialog.ok"
                        );
                    NotifyShowYesNoDialog(vm);
                    break;
                case ExportInfoDialogType.ExportConfirmation:
                    args.YesAction?.Invoke();
                    break;
            }
        }

        #endregion

        #region Eventhandling

        protected void NotifyShowYesNoDialog(YesNoDialogViewModel vm)
        {
            ShowYesNoDialog?.Invoke(this, vm);
        }

        #endregion

        #region Methods
        protected void EvaluateBackButtonToolbarItem()
        {
        }
        #endregion

        /// <summary>
        /// Stores the received value and starts a new text label. When OnSketchLabelBuilderActive
        /// runs, it uses this value instead of asking the user for text.
        /// </summary>
        void AddAreaOrVolumeToSketch(string valueAsString)
        {
            AreaOrVolumeReceivedValue = valueAsString;
            DrawController.AddText();
        }
        #region Abstract Methods

        /// <summary>
        /// Derived pages parse user text in their own format. Returning false makes
        /// GetMeasurementAsDouble return InvalidLineMeasurement.
        /// </summary>
        protected abstract bool ParseTextInputMeasurement(string inputText, out double value);

        #endregion

        #region OverridesMethods

        public void RemoveGestures()
        {
        }

        #endregion

        #region GestureHandling

        public void SetupGestures(bool hasSelectedButton)
        {
        }

        #endregion

        

        #region DeviceAction

        /// <summary>
        /// Returns true when there is no model, service or current device, or when nothing is
        /// connected, so only a connected device can deny remote control. OnDistButtonClicked
        /// checks the connection before calling this.
        /// </summary>
        public bool DeviceSupportRemoteControl()
        {
            if (Model?.DevicesService?.CurrentDevice == null || !Model.DevicesService.HasConnectedDevice())
            {
                return true;
            }
            return Model.DevicesService.CurrentDevice.SupportRemoteControl();
        }

        #endregion

        #region Abstract Methods

        protected abstract void EvaluateToolbar();

        protected abstract void UpdateFloatingButtons();

        /// <summary>
        /// Plays the connect or disconnect sound. On a disconnect, the device is removed from the
        /// service before DeviceDisconnectedEvent is raised. DistButtonStateEvent is raised in both
        /// cases with the new connection state.
        /// </summary>
        protected void OnConnectionChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            bool connected = e.IsConnected;

            NotifyPlayInAppSound(connected ? SoundsType.DeviceConnectionStateChanged : SoundsType.DeviceDisconnectionStateChanged);

            if (!connected)
            {
                Model.DevicesService.RemoveDevice(e.Device);
                DeviceDisconnectedEvent?.Invoke(this, EventArgs.Empty);
            }

            DistButtonStateEvent?.Invoke(this, e.IsConnected);
        }

        /// <summary>
        /// Formats the received value according to its measure type and asks the user whether to
        /// add it. Only the OK action adds it to the sketch as a label; Cancel does nothing.
        /// </summary>
        protected void OnAreaAndVolumeReceived(object sender, DeviceAreaAndVolumeEventArgs e)
        {
            string valueAsString = NumberLocalization.GetText(e.DistanceInMeters, e.MeasureType);

            var vm = new YesNoDialogViewModel(() =>
            {
            }, () =>
            {
                AddAreaOrVolumeToSketch(valueAsString);
            },
            "sketch.area_volume_dialog.title",
            "sketch.area_volume_dialog.are_or_volume_received_msg",
            "common.label.cancel", "dialog.ok");

            AreaOrVolumeReceivedEvent?.Invoke(this, vm);
        }

        #endregion

        #region Hook

        /// <summary>
        /// Drop and click events from the view toggle _dropEventOccure, which the line-based
        /// OnDropEvent overload consumes.
        /// </summary>
        protected void OnDropEvent(object sender, EventArgs e)
        {
            _dropEventOccure = true;
        }

        protected void OnClickEvent(object sender, EventArgs e)
        {
            _dropEventOccure = false;
        }

        /// <summary>
        /// Applies the last dragged measurement only if a drop was recorded since the last click.
        /// The flag is cleared before the NaN check, so a second call without a new drop does
        /// nothing, and a NaN value still uses up the drop.
        /// </summary>
        protected void OnDropEvent(DrawingSketchLine selectedLine, SketchOnGridViewModel sketchViewModel)
        {
            if(!_dropEventOccure)
            {
                return;
            }

            _dropEventOccure = false;

            var lastMeassument = sketchViewModel.LastDraggedMeasurement;

            if (double.IsNaN(lastMeassument))
            {
                return;
            }

            AddMeasurementToLine(selectedLine, lastMeassument);
        }

        #endregion

        /// <summary>
        /// Runs the action directly for an unmeasured selected line, or behind the overwrite
        /// confirmation for a measured one. A null action or an empty selection does nothing.
        /// </summary>
        protected void CheckMeasurment(Action action)
        {
            if (action == null || _selectedLine == null) return;

            if (_selectedLine.IsMeasured)
            {
                NotifyShowOverwriteYesNoDialog(action);
            }
            else
            {
                action.Invoke();
            }
        }

        /// <summary>
        /// Last guard before the model: a null line, 0 and InvalidLineMeasurement are ignored. A
        /// measured line is updated only when canOverwriteValue is true; for example, 2.5 on a
        /// measured line with false is dropped. The line is used only for these checks, and
        /// HandleMeasurement receives just the value.
        /// </summary>
        protected void AddMeasurementOnALine(DrawingSketchLine line, double measurement, bool canOverwriteValue)
        {
            if (line == null) return;

            if (measurement == 0 || measurement == InvalidLineMeasurement) return;

            if (!line.IsMeasured || canOverwriteValue)
            {
                Model.HandleMeasurement(measurement);
            }
        }

        #region TagListDialog

        /// <summary>
        /// Builds the tag list dialog from project and document tags; the project entry is enabled
        /// only when ShowProjectTagEntry allows it. The done callback applies the selection, stamps
        /// the file with the current user, updates the project's last-modified data and saves the
        /// file, in that order. An exception while building the dialog is reported to the user and
        /// logged.
        /// </summary>
        private void EditItemTags()
        {
            try
            {
                var enableProjectTags = Model.ShowProjectTagEntry();
                var vm = new DialogTagListViewModel(

                    "sketch_and_document.tag.edit_tags",
                    "sketch_and_document.tag.project_tags",
                    "sketch_and_document.tag.item_tags",

                    "sketch_and_document.tag.done",
                    "sketch_and_document.tag.add_tag",
                    "sketch_and_document.tag.add_tag",

                    Model.GetTagsForProject(), Model.GetTagsForDocument(Model.Document),
                    tags =>
                    {
                        UpdateTags(tags);

                        Model.DistoFile.LastModifiedBy = Model.CurrentUserName;
                        Model.UpdateLastModifiedForProject();

                        Model.SaveDistoFile();
                    },

                    () => ShowAddTagDialog(WorkManagerListType.Project),
                    () => ShowAddTagDialog(WorkManagerListType.Document),
                    enableProjectTags, true
                 );

                ShowTagListDialog?.Invoke(this, vm);
            }
            catch (Exception e)
            {
                Model.NotifyLocalizedUserInfo("tag_store.no_file");
                Logger.Error(e.Message);
            }
        }

        /// <summary>
        /// The add-tag dialog offers the global tags and keeps the page orientation. Both
        /// confirming and going back reopen the tag list through EditItemTagsAction, so the list is
        /// rebuilt with current tags.
        /// </summary>
        void ShowAddTagDialog(WorkManagerListType type)
        {
            Action<string> addTag = tagName =>
            {
               AddTag(type, tagName);
            };

            Action backToEditItemTags = () =>
            {
                EditItemTagsAction();
            };

            var vm = new DialogAddTagViewModel("sketch_and_document.tag.add_tag",
                       "sketch_and_document.tag.enter_tag", "sketch_and_document.tag.done",
                       "sketch_and_document.tag.cancel",
                       Model.GetGlobalTags(), AppContext.TextLocalization, addTag, backToEditItemTags)
            {
                LockedOrientation = PageOrientation
            };

            OnShowAddTagDialog?.Invoke(this, vm);
        }

        /// <summary>
        /// Null or empty names add nothing, but the tag list is reopened in either case.
        /// </summary>
        private void AddTag(WorkManagerListType type, string tagName)
        {
            if (!string.IsNullOrEmpty(tagName))
            {
                if (type == WorkManagerListType.Project)
                {
                    Model.AddTagToCurrentProject(tagName);
                }
                else if (type == WorkManagerListType.Document)
                {
                    Model.AddTagToCurrentDocument(tagName);
                }
            }
            EditItemTagsAction();
        }

        /// <summary>
        /// Brings stored tags in line with the dialog. Selected items are added and unselected
        /// items removed, in the project or document context given by each item; items with any
        /// other context are skipped.
        /// </summary>
        private void UpdateTags(IList<TagItem> tags)
        {
            foreach (var tagItem in tags)
            {
                if (tagItem.IsSelected)
                {
                    switch (tagItem.Context)
                    {
                        case TagItemContext.Project:
                            Model.AddTagToCurrentProject(tagItem.Tag);
                            break;
                        case TagItemContext.Document:
                            Model.AddTagToCurrentDocument(tagItem.Tag);
                            break;
                    }
                }
                else
                {
                    switch (tagItem.Context)
                    {
                        case TagItemContext.Project:
                            Model.RemoveTagFromCurrentProject(tagItem.Tag);
                            break;
                        case TagItemContext.Document:
                            Model.RemoveTagFromCurrentDocument(tagItem.Tag);
                            break;
                    }
                }
            }
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Display a point property dialog such as point color and description
        /// </summary>
        protected void EvaluatePropertyDialog()
        {
            SendFirebaseEventWithLocationInApp("Modify");
            // Point builders open the point dialog and the polygon line builder opens the line
            // dialog; with any other builder, only the event is sent. The casts rely on the
            // selected element matching the active builder's kind.
            if (DrawController.IsPolygonPointBuilderActive || DrawController.IsPointBuilderActive)
            {

                    DisplayPointPropertyDialog((DrawingSketchPoint)DrawController.ActiveBuilder
                        .SelectedElement);

            }
            else if (DrawController.IsPolygonLineBuilderActive)
            {
                    DisplayLinePropertyDialog((DrawingSketchLine)DrawController.ActiveBuilder
                        .SelectedElement);
            }
        }

        /// <summary>
        /// A null point only shows a toast. Otherwise the dialog is prefilled with the point's
        /// current color and description, shown full screen, and applied through
        /// PointStyleDoneAction.
        /// </summary>
        private void DisplayPointPropertyDialog(DrawingSketchPoint point)
        {
            if (point == null)
            {
                ShowToast("sketch.draw.modify.point");
                return;
            }

            var pointProperty = new SketchPointPropertyViewModel();
            pointProperty.PointColor = point.DrawingSketchPointStyle.PointColor;
            pointProperty.PointDescription = point.DrawingSketchPointStyle.Description;

            var vm = new DialogPointPropertyViewModel(PointStyleDoneAction, pointProperty);
            vm.DialogType = EDialogType.FullScreen;

            NotifyShowPointPropertyDialog(vm);
        }

        #endregion

        #region TextLabel

        /// <summary>
        /// A pending area or volume value fills the new label directly and is then cleared, so it
        /// is used only once. Otherwise the user is asked for text.
        /// </summary>
        protected void OnSketchLabelBuilderActive()
        {
            if (!string.IsNullOrEmpty(AreaOrVolumeReceivedValue))
            {
                DrawController.HandleCustomText(AreaOrVolumeReceivedValue);
                AreaOrVolumeReceivedValue = null;
                return;
            }

            ShowTextLabelInputDialog();
        }

        /// <summary>
        /// Display a text input dialog for the active text label when it has no text yet.
        /// </summary>
        void ShowTextLabelInputDialog()
        {
            if (!DrawController.IsSketchLabelBuilderActive) return;
            {
                // Only a label whose text is empty prompts for input, so selecting a label that
                // already has text does not open the dialog.
                var text = DrawController.GetSelectedLabelText();

                if (text == "")
                {
                    ShowTextInputDialog(text);
                }
            }
        }

        /// <summary>
        /// Both dialog actions use type Label, so saving calls HandleCustomText and cancelling
        /// calls Cancel. The new dialog view model replaces any previous one held in
        /// DialogEditTextViewModel.
        /// </summary>
        private void ShowTextInputDialog(string text)
        {
            IValidator validator = new TextValidator(text);

            var vm = new EditTextViewModelBase();
            vm.Text = text;

            const EMeasurementType type = EMeasurementType.Label;
            DialogEditTextViewModel = new DialogEditTextViewModel(() =>
            {
                TextInputDialogDoneAction(vm, type);
            }, () =>
            {
                InputDialogCancelAction(type);
            }, validator, "sketch.draw.dialog.add_text", "sketch.draw.dialog.enter_text"
                ,"sketch.draw.dialog.save", "sketch.draw.dialog.cancel", vm, Model.DevicesService);

            NotifyShowEditTextDialog(DialogEditTextViewModel);
        }

        #endregion

        #region EditPointProperty

        private void PointStyleDoneAction(SketchPointPropertyViewModel propertyViewModel)
        {
            DrawController.SetSketchPointStyle(propertyViewModel.PointColor, propertyViewModel.PointDescription);
        }

        #endregion

        #region Marker

        /// <summary>
        /// Same flow as the label dialog but with type Marker. Saving sets the marker description;
        /// cancelling falls to the default branch of InputDialogCancelAction and calls Done.
        /// </summary>
        private void GetMarkerDescription(string text)
        {
            EditTextViewModelBase editViewModel = new EditTextViewModelBase();
            editViewModel.Text = text;

            EMeasurementType inputType = EMeasurementType.Marker;

            DialogEditTextViewModel = new DialogEditTextViewModel(() =>
            {
                TextInputDialogDoneAction(editViewModel, inputType);
            }, () =>
            {
                InputDialogCancelAction(inputType);
            },
            new TextValidator(text), "sketch.draw.dialog.marker_description", "sketch.draw.dialog.enter_description",
                "sketch.draw.dialog.save", "sketch.draw.dialog.cancel", editViewModel);

            NotifyShowEditTextDialog(DialogEditTextViewModel);
        }

        #endregion

        #region Toolbar
        /// <summary>
        /// Label edit toolbar: the left item ends editing with Done, and the right items modify,
        /// delete and undo.
        /// </summary>
        protected void SetupTextLabelToolbar()
        {
            _labelEditToolbar = new ToolbarViewModel();
            _labelEditToolbar.AddLeftItem(new ToolbarImageTextItemViewModel(
                                              ToolbarImageTextItemViewModel.TechId.ButtonCancel,
                                              "sketch.draw.button.cancel", GetImageId("ic_delete"))
            {
                Action = () =>
                {
                    DrawController.Done();
                }
            });

            _labelEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                                              ToolbarImageTextItemViewModel.TechId.ButtonEdit,
                                              "sketch.draw.button.modify", GetImageId("ic_modify"))
            {
                Action = ModifyTextLabel
            });

            _labelEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                                              ToolbarImageTextItemViewModel.TechId.ButtonEdit,
                                              "sketch.draw.button.delete", GetImageId("ic_trash"))
            {
                Action = RemoveAction
            });

            _labelEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                                              ToolbarImageTextItemViewModel.TechId.ButtonEdit,
                                              "sketch.draw.button.undo", GetImageId("ic_undo"))
            {
                Action = UndoAction
            });
        }

        /// <summary>
        /// While a marker is being placed, the only item cancels the placement.
        /// </summary>
        protected void SetupMarkerPlaceToolbar()
        {
            _markerPlaceToolbar = new ToolbarViewModel();
            _markerPlaceToolbar.AddLeftItem(new ToolbarImageTextItemViewModel(
                                              ToolbarImageTextItemViewModel.TechId.ButtonCancel,
                                              "sketch.draw.button.cancel", GetImageId("ic_delete"))
                                              {
                                                  Action = () =>
                                                  {
                                                      DrawController.Cancel();
                                                  }
                                              });
        }

        /// <summary>
        /// Marker edit toolbar with the menu button hidden. Cancel ends editing with Done, and
        /// modify, delete and undo sit on the right.
        /// </summary>
        protected void SetupMarkerEditToolbar()
        {
            _markerEditToolbar = new ToolbarViewModel
            {
                ShowMenuButton = false
            };
            _markerEditToolbar.AddLeftItem(new ToolbarImageTextItemViewModel(
                ToolbarImageTextItemViewModel.TechId.ButtonCancel,
                "sketch.draw.button.cancel", GetImageId("ic_delete"))
            {
                Action = () =>
                {
                    DrawController.Done();
                }
            });

            _markerEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                ToolbarImageTextItemViewModel.TechId.ButtonEdit,
                "sketch.draw.button.modify", GetImageId("ic_modify"))
            {
                Action = () =>
                {
                    // Modify acts only while the marker builder is active, which is why
                    // ActiveBuilder is cast to SketchMarkerBuilder here. A null or empty
                    // description seeds the dialog with an empty string.
                    if (DrawController.IsSketchMarkerBuilderActive)
                    {
                        SendFirebaseEventWithLocationInApp("Modify");
                        var markerBuilder = (SketchMarkerBuilder)DrawController.ActiveBuilder;
                        var description = markerBuilder.MarkerDescription;

                        string currentDescription = string.Empty;

                        if (!string.IsNullOrEmpty(description))
                        {
                            currentDescription = description;
                        }

                        GetMarkerDescription(currentDescription);
                    }
                }
            });

            _markerEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                ToolbarImageTextItemViewModel.TechId.ButtonDelete,
                "sketch.draw.button.delete", GetImageId("ic_trash"))
            {
                Action = () =>
                {
                    RemoveAction();
                }
            });

            _markerEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                ToolbarImageTextItemViewModel.TechId.ButtonUndo,
                "sketch.draw.button.undo", GetImageId("ic_undo"))
            {
                Action = () =>
                {
                    UndoAction();
                }
            });
        }

        /// <summary>
        /// Polygon drawing toolbar: cancel on the left, undo on the right.
        /// </summary>
        protected void SetupPolygonDrawToolbar()
        {
            _polygonDrawToolbar = new ToolbarViewModel();
            _polygonDrawToolbar.AddLeftItem(new ToolbarImageTextItemViewModel(
                ToolbarImageTextItemViewModel.TechId.ButtonCancel,
                "sketch.draw.button.cancel", GetImageId("ic_delete"))
            {
                Action = () =>
                {
                    DrawController.Cancel();
                }
            });
            _polygonDrawToolbar.AddRightItem(new ToolbarImageTextItemViewModel(
                ToolbarImageTextItemViewModel.TechId.ButtonEdit,
                "sketch.draw.button.undo", GetImageId("ic_undo")) { Action = () => { UndoAction(); } });
        }

        #endregion
    }
}
