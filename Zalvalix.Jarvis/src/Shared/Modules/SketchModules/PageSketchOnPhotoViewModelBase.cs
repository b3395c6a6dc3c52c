/*
 * Drives the sketch-on-photo drawing page. It gets a background image from the camera, the gallery
 * or one page of a PDF, lets the user draw lines, areas, markers and text over it, and feeds
 * distances from a connected measuring device into the sketch. The constructor builds the floating
 * buttons, the start dialog and the toolbars once. After that, EvaluateToolbar and
 * UpdateFloatingButtons swap toolbars and button states to match the DrawController's active
 * builder. OnResume subscribes to device events and OnPause removes them, so the two must stay
 * paired, and PDF import runs as a small state machine in _pdfSelectionState across picking, page
 * counting, page selection and rendering.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Timers;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.ApplicationManagement.Module;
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
using Zalvalix.Jarvis.App.Droid.Utility;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.PageSelectorDialog;
using Zalvalix.Jarvis.Shared.Controls.Belnodex;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture.Builder;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.AppController.Validators;
using Zalvalix.Service.PdfRasterizing;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Droid;
using Microsoft.Maui.Storage;
using Android.App;
using AndroidX.AppCompat.App;
using Java.IO;
using File = Java.IO.File;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules
{
    public class PageSketchOnPhotoViewModelBase : PageJarvisSketchViewModelBase<PageSketchOnPhotoModel>
    {
        #region Error-code-types
        /// <summary>
        /// OnError compares these against WrappedErrorEventArgs.Code: 400 goes to the API message
        /// analysis, 1000 to the busy message, and 100 is dropped without any dialog.
        /// </summary>
        private const int NoCorespondingCharacteristicFound = 100;
        private const int ErrorCodeApiError = 400;
        private const int ErrorCodeNoResponseInGivenTimeFrame = 1000;
        
        /// <summary>
        /// GetErrorMessageForApiError looks for these inside an API error message with Contains, so
        /// a message only has to include the text somewhere, not equal it.
        /// </summary>
        private const string ApiErrorBusyDeviceMsg = "E201";
        private const string ApiErrorWrongMeasurementMsg1 = "255";
        private const string ApiErrorWrongMeasurementMsg2 = "E4255";
        #endregion

        #region Events
        /// <summary>
        /// Asks the view to show the image source dialog with its camera, gallery and PDF entries.
        /// It is also raised from PDF import continuations that may run on a thread-pool thread, so
        /// handlers may need to switch to the UI thread.
        /// </summary>
        public event EventHandler ShowStartUpDialog;
        /// <summary>
        /// ShowMessageDialog raises this after it has stored a fresh MessageDialogViewModel, and
        /// the view reads that model from MessageDialogViewModel. With no subscriber, no dialog
        /// model is built at all.
        /// </summary>
        public event EventHandler RequestMessageDialog;
        public event EventHandler CameraBtnClickEvent;
        public event EventHandler GalleryBtnClickEvent;
        /// <summary>
        /// Carries each device distance in meters, raised after the distance has already been added
        /// to the model.
        /// </summary>
        public event EventHandler<double> DistanceReceived;
        /// <summary>
        /// NewSketchAction sets this and returns early while it is true. The only way to clear it
        /// is the public setter.
        /// </summary>
        public bool IsNewBtnAlreadyClicked { get; set; }
        /// <summary>
        /// Forwards to the model. RenderPdf hands it to Model.RasterizePdf as the callback for the
        /// rasterized page.
        /// </summary>
        public Action ImageReadyAction
        {
            get => Model.ImageReadyAction;
            set => Model.ImageReadyAction = value;
        }
        #endregion

        #region CreateSketchOnPhotoViewModel
        /// <summary>
        /// Built once in the constructor by SetupStartDialogViewModel with camera, gallery and PDF
        /// entries. It is protected, so subclasses can reach it.
        /// </summary>
        protected DialogListViewModel _startDialogViewModel;
        /// <summary>
        /// Created in the constructor and kept for the page's whole life. OnResume and OnPause
        /// attach and detach its drop and click handlers.
        /// </summary>
        private readonly SketchOnPhotoViewModel _sketchViewViewModel;
        /// <summary>
        /// Replaced on every ShowMessageDialog call, so the view must read it after
        /// RequestMessageDialog fires rather than keep an earlier reference.
        /// </summary>
        private MessageDialogViewModel _messageDialogViewModel;
        private MessageDialogViewModel _cameraMessageDialogViewModel;
        private MessageDialogViewModel _galleryMessageDialogViewModel;
        /// <summary>
        /// Set only when a picked PDF has more than one page. RenderPdf dismisses it before
        /// rasterizing.
        /// </summary>
        private PageSelectorDialogViewModel _pageSelectorDialogViewModel;
        /// <summary>
        /// Tracks the PDF import step through ShowingPdfPicker, PdfSelected, ComputingPages,
        /// ShowingPdfPageSelection and Rendering. It becomes Done when the flow ends by cancel,
        /// error or a finished render, and it is written from background tasks.
        /// </summary>
        private PdfSelectionState _pdfSelectionState;

        /// <summary>
        /// Invoked from a thread-pool task with the page selector when the picked PDF has more than
        /// one page, so the view can present it.
        /// </summary>
        public Action<PageSelectorDialogViewModel> ShowPdfSelectorDialog { get; set; }
        /// <summary>
        /// Receives the local cache path of a copied PDF when the user chooses to open it
        /// externally from the page selector. It is invoked off the UI thread.
        /// </summary>
        public Action<string> OpenPdfFromPageSelection { get; set; }
        public SketchOnPhotoViewModel SketchViewViewModel => _sketchViewViewModel;
        public MessageDialogViewModel MessageDialogViewModel => _messageDialogViewModel;
        public DialogListViewModel StartDialogViewModel => _startDialogViewModel;
        /// <summary>
        /// Reads false while no model has been set.
        /// </summary>
        public bool IsNewSketch
        {
            get => Model?.IsNewSketch ?? false;
        }
        #endregion

        /// <summary>
        /// True only when a model exists, the configuration defines at least one sketch-on-photo
        /// onboarding step and the model's own flag is on. The null check comes first, so a missing
        /// model never reaches Model.AreSketchOnPhotoOnboardingsOn.
        /// </summary>
        public bool AreSketchOnPhotoOnboardingsOn => Model != null && ConfigData.SketchOnPhotoOnboardings.Count != 0 && Model.AreSketchOnPhotoOnboardingsOn;
        
        public MessageDialogViewModel CameraMessageDialogViewModel
        {
            get
            {
                // Created lazily on first access and reused afterwards. The three strings are
                // localization keys for title, message and button.
                _cameraMessageDialogViewModel ??=
                    new MessageDialogViewModel("sketch_on_photo.camera_error", "sketch_on_photo.camera_error_msg", "sketch_on_photo.ok");
                return _cameraMessageDialogViewModel;
            }
        }
        
        public MessageDialogViewModel GalleryMessageDialogViewModel
        {
            get
            {
                // Uses the same lazy pattern. OnPdfBtnClick shows this model when PDF selection or
                // rasterizing fails.
                _galleryMessageDialogViewModel ??=
                    new MessageDialogViewModel("sketch_on_photo.gallery_error", "sketch_on_photo.gallery_error_msg", "sketch_on_photo.ok");
                return _galleryMessageDialogViewModel;
            }
        }

        public PageSelectorDialogViewModel PageSelectorDialogViewModel => _pageSelectorDialogViewModel;
        
        /// <summary>
        /// Backed by the model rather than a field here. CreateImageFile writes the absolute path
        /// of each newly created camera file into it.
        /// </summary>
        public string CurrentCameraPhotoPath {
            get => Model.CurrentCameraPhotoPath;
            set => Model.CurrentCameraPhotoPath = value;
        } 
        
        /// <summary>
        /// True for every state except Done, that is, while the picker, page counting, page
        /// selection or rendering is still under way.
        /// </summary>
        public bool PdfSelectionWorkflowInProgress => _pdfSelectionState != PdfSelectionState.Done;

        #region constructor

        /// <summary>
        /// The order here matters. The floating buttons must exist before SetFloatingButtonStates
        /// changes their visibility, and every toolbar must be built before the default one is
        /// handed to Toolbar and before EvaluateToolbar can switch between them.
        /// </summary>
        public PageSketchOnPhotoViewModelBase()
        {
            // Created first, because SetModel and the resume handlers rely on this instance.
            _sketchViewViewModel =  new SketchOnPhotoViewModel();
            
            SetupFloatingActionButtons();
            SetupStartDialogViewModel();

            ToolbarLocation = EToolbarLocation.Top;
            SetupDefaultToolbar();
            SetupTextLabelToolbar();
            SetupMarkerEditToolbar();
            SetupMarkerPlaceToolbar();
            SetupPolygonEditToolbar();
            SetupPolygonDrawToolbar();
            // Starts in the layout with no line selected: Line and Area visible, Enter collapsed.
            SetFloatingButtonStates(false);

            Toolbar.SetViewModel(_defaultToolbar);
        }

        /// <summary>
        /// Calls the base first so Model holds the new page model. It then passes the image layer,
        /// tile service, map handler, drawing model, sketch services, settings and view area to the
        /// sketch view model, and finally resets to the default toolbar so no edit toolbar from an
        /// earlier model stays visible.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            SketchViewViewModel.SetModel(Model.ImageLayer, Model.DistoTilesService, Model.MapHandler, Model.DrawingSketchModel, Model.SketchService, Model.SketchController, Model.SettingsService, Model.SketchModel, Model.ViewArea);
            Toolbar.SetViewModel(_defaultToolbar);
        }

        /// <summary>
        /// The DrawController gets the back press first, so an active builder can close itself. If
        /// the page was opened from home or the work manager, false is returned and the caller runs
        /// its default back behaviour. From any other page the app jumps to home and consumes the
        /// press with true.
        /// </summary>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            if (DrawController.HandleBackPress()) return true;
            var moduleType = Model.BackModulePage.Module; 
            
            //Exit points for sketch on photo module
            if (moduleType == typeof(ModuleJarvisHomeModel) || moduleType == typeof(ModuleJarvisWorkManagerModel))
            {
                return false;
            }

            // Navigation goes straight to the home page instead of stepping back, so other modules
            // are not revisited.
            AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel),  typeof(PageJarvisHomeModel), ActivationArgs.Empty);
            return true;
        }

        /// <summary>
        /// OnPause undoes each subscription made here. A handler added here without a matching
        /// removal there would stack another copy on every resume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            Model.OnResume();
            Model.DevicesService.ConnectionStateChanged += OnConnectionChanged;
            // The distance subscription is guarded so this page type is never attached twice.
            // OnPause removes it without that check.
            if (!Model.DevicesService.IsSubscribedToDistanceReceived(GetType()))
            {
                Model.DevicesService.DistanceReceived += OnDistanceReceived;
            }
            Model.DevicesService.AreaAndVolumeReceived += OnAreaAndVolumeReceived;
            Model.DevicesService.ErrorHandled += OnError;
            // Asks the current device, if one is set, to resolve its model using the current
            // network SSID.
            Model.DevicesService.CurrentDevice?.GetDeviceModel(NetworkUtil.GetNetworkSSID(AppContext));
            _sketchViewViewModel.DropEvent += OnDropEvent;
            _sketchViewViewModel.ClickEvent += OnClickEvent;

            EvaluateToolbar();
            UpdateFloatingButtons();

            // For this device model connected over Wi-Fi, the laser is switched off on every
            // resume.
            if (Model.DevicesService.IsS910OnWifi())
            {
                Model.DevicesService.TurnOffLaser();
            }
        }

        /// <summary>
        /// Mirrors OnResume handler by handler. The model's own OnResume has no pause counterpart
        /// here.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            Model.DevicesService.ConnectionStateChanged -= OnConnectionChanged;
            
            Model.DevicesService.DistanceReceived -= OnDistanceReceived;
            
            Model.DevicesService.AreaAndVolumeReceived -= OnAreaAndVolumeReceived;
            Model.DevicesService.ErrorHandled -= OnError;
            _sketchViewViewModel.DropEvent -= OnDropEvent;
            _sketchViewViewModel.ClickEvent -= OnClickEvent;
        }

        /// <summary>
        /// Builder changes and purchase changes follow the binding lifetime rather than resume and
        /// pause. ReleaseBinding must remove exactly these two handlers.
        /// </summary>
        public override void SetupBinding()
        {
            base.SetupBinding();
            DrawController.BuilderStateChanged += OnBuilderStateChanged;
            InAppPurchaseHelper.Instance().InAppPurchaseChanged += PurchasedItemsChanged;
        }

        public override void ReleaseBinding()
        {
            base.ReleaseBinding();
            DrawController.BuilderStateChanged -= OnBuilderStateChanged;
            InAppPurchaseHelper.Instance().InAppPurchaseChanged -= PurchasedItemsChanged;
        }
        
        /// <summary>
        /// Onboarding is built only for a new sketch whose current type is sketch-on-photo and only
        /// when the configuration supplies steps. An existing sketch opens with no onboarding.
        /// </summary>
        protected override void CreateNavigationOnboardingViewModel()
        {
            if (!Model.IsNewSketch)
            {
                return;
            }

            if (ActiveModule.CurrentSketchType == SketchType.SketchOnPhoto && ConfigData.SketchOnPhotoOnboardings.Count > 0)
            {
                CreateOnboardingsWithSteps(ConfigData.SketchOnPhotoOnboardings);
            }
        }

        /// <summary>
        /// Both the positive and the close button continue to ShowCorrectSketchOnPhotoDialog. That
        /// either advances the onboarding or, once the steps have been shown, opens the image
        /// source dialog.
        /// </summary>
        protected override void OnboardingPositiveBtnAction()
        {
            base.OnboardingPositiveBtnAction();
            ShowCorrectSketchOnPhotoDialog();
        }

        /// <summary>
        /// The negative button steps back to the previous onboarding page instead of leaving the
        /// onboarding.
        /// </summary>
        protected override void OnboardingNegativeBtnAction()
        {
            base.OnboardingNegativeBtnAction();
            GetPreviousOnboardingAction();
        }

        protected override void OnboardingCloseBtnAction()
        {
            base.OnboardingCloseBtnAction();
            ShowCorrectSketchOnPhotoDialog();
        }

        #endregion

        #region NumericInputDialog
        
        /// <summary>
        /// Only line measurements are valid on this page. Any other type throws
        /// ArgumentOutOfRangeException, so the numeric dialog must not be opened for other types
        /// here.
        /// </summary>
        protected override void NumericInputDialogAction(double measurement, EMeasurementType type)
        {
            if (type == EMeasurementType.PolygonLineMeasurement)
            {
                DrawController.HandleLineMeasurement(measurement);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        #region ProperyDialog

        /// <summary>
        /// A missing line shows a toast instead of a dialog. Otherwise the line's color, thickness,
        /// both end styles and description are copied into a property view model, and the
        /// full-screen dialog reports the edited values back through LineStyleDoneAction.
        /// </summary>
        protected override void DisplayLinePropertyDialog(DrawingSketchLine sketchLine)
        {
            if (sketchLine == null)
            {
                ShowLocalizedToast("sketch.draw.modify.line");
                return;
            }

            var lineStyleViewModel = new SketchLinePropertyViewModel();
            lineStyleViewModel.LineColor = sketchLine.DrawingSketchLineStyle.LineColor;
            lineStyleViewModel.LineThickNess = sketchLine.DrawingSketchLineStyle.LineThickness;
            lineStyleViewModel.LineLeftEnding = sketchLine.DrawingSketchLineStyle.StartLineStyle;
            lineStyleViewModel.LineRightEnding = sketchLine.DrawingSketchLineStyle.EndLineStyle;
            lineStyleViewModel.LineDescription = sketchLine.SketchLine.Description;

            var lineStyleDialogViewModel = new DialogLinePropertyViewModel(LineStyleDoneAction, lineStyleViewModel)
            {
                IsFromSketchOnPhoto = true,
                DialogType = EDialogType.FullScreen,
            };
            NotifyShowLinePropertyDialog(lineStyleDialogViewModel);
        }
        #endregion
        
        /// <summary>
        /// The input is trimmed and a comma becomes a dot, then parsed with the invariant culture
        /// allowing only a decimal point, so signs, thousands separators and exponents fail. For
        /// example, " 2,5 " becomes "2.5", parses to 2.5 and is converted by GetDelocalizedValue as
        /// a length. "-1" fails to parse and shows the invalid-input toast, while "0" parses but is
        /// not above zero, so false is returned with no toast and value stays NaN.
        /// </summary>
        protected override bool ParseTextInputMeasurement(string inputText, out double value)
        {
            var text = inputText.Trim().Replace(",", ".");
            value = double.NaN;
            if (double.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var inputValue))
            {
                if (!double.IsNaN(inputValue) && inputValue > 0)
                {
                    value = NumberLocalization.GetDelocalizedValue(inputValue, MeasureType.Length);
                    return true;
                }
            }
            else
            {
                ShowLocalizedToast("sketch.draw.dialog.invalid_input");
            }

            return false;
        }

        /// <summary>
        /// The selected line is cleared first and only the polygon-line branch sets it again, so
        /// OnDistanceReceived attaches a device distance to a line only while that builder is
        /// active. Branches are tested in order and the first matching builder state chooses the
        /// toolbar. If none matches, the current toolbar is left in place.
        /// </summary>
        protected override void EvaluateToolbar()
        {
            _selectedLine = null;
            if (DrawController.ShowDefaultToolbar)
            {
                Toolbar.SetViewModel(_defaultToolbar);
            }
            else if (DrawController.IsPolygonBuilderActive)
            {
                Toolbar.SetViewModel(_polygonDrawToolbar);
            }
            else if (DrawController.IsPolygonPointBuilderActive)
            {
                _itemAddPoint.Visibility = VisibilityStates.Collapsed;
                _itemRemoveMeasurement.Visibility = VisibilityStates.Collapsed;
                Toolbar.SetViewModel(_polygonEditToolbar);
            }
            else if (DrawController.IsPolygonLineBuilderActive)
            {
                // This cast holds because IsPolygonLineBuilderActive was true for this branch.
                var polyLineBuilder = (SketchPolygonLineBuilder)DrawController.ActiveBuilder;
                _selectedLine = polyLineBuilder.SelectedLine;

                // After a drop, the drop handling takes over and the toolbar setup below is
                // skipped, while _selectedLine stays set.
                if (_dropEventOccure)
                {
                    OnDropEvent(_selectedLine, _sketchViewViewModel);
                    return;
                }
                
                // Add Point shows only for a line that is neither point-to-point nor already
                // measured. Remove Measurement shows only when the current line is measured and
                // not point-to-point. For example, a measured ordinary line shows Remove
                // Measurement and hides Add Point.
                _itemAddPoint.Visibility = BoolToVisibility(!polyLineBuilder.SelectedLine.IsP2PLine && !polyLineBuilder.SelectedLine.IsMeasured);
                _itemRemoveMeasurement.Visibility = BoolToVisibility(DrawController.IsCurrentLineMeasured && !polyLineBuilder.SelectedLine.IsP2PLine);
                Toolbar.SetViewModel(_polygonEditToolbar);
            }
            else if (DrawController.IsSketchLabelBuilderActive)
            {
                // With a label popup open or a label selected, the label edit toolbar is shown.
                // Otherwise the marker placement toolbar is reused while a new label is placed.
                if (DrawController.IsSketchLabelPopupActive || DrawController.IsSketchLabelSelected)
                {
                    Toolbar.SetViewModel(_labelEditToolbar);
                    OnSketchLabelBuilderActive();
                }
                else
                {
                    Toolbar.SetViewModel(_markerPlaceToolbar);   
                }
            }
            else if (DrawController.IsSketchMarkerBuilderActive)
            {
                // A marker that already holds a SketchMarker is being edited. Without one it is
                // still being placed.
                var drawingSketchBuilder = (SketchMarkerBuilder)DrawController.ActiveBuilder;
                if (drawingSketchBuilder.Marker.SketchMarker != null)
                {
                    Toolbar.SetViewModel(_markerEditToolbar);  
                }
                else
                {
                    Toolbar.SetViewModel(_markerPlaceToolbar);
                }
            }
            else if (DrawController.IsPointBuilderActive)
            {
                // Points reuse the polygon edit toolbar with both line-only items hidden.
                Toolbar.SetViewModel(_polygonEditToolbar);
                _itemAddPoint.Visibility = VisibilityStates.Collapsed;
                _itemRemoveMeasurement.Visibility = VisibilityStates.Collapsed;
            }
        }

        /// <summary>
        /// Each call starts from a clean state, with no button selected and the default icons, so
        /// an earlier highlight never lingers. Both early returns below skip SetupGestures; only
        /// the last path reaches it.
        /// </summary>
        protected override void UpdateFloatingButtons()
        {
            BtnAddLine.Selected = false;
            BtnAddArea.Selected = false;
            BtnEnterValue.Selected = false;
            BtnAddLine.ImageResource = GetImageId("ic_line_4");
            BtnAddArea.ImageResource = GetImageId("ic_area_8");
            BtnEnterValue.ImageResource = GetImageId("ic_enter");

            //Wall Opening Builder
            if (DrawController.IsWallOpeningBuilderActive && DrawController.ActiveBuilder.HasValidMoveSelection)
            {
                CollapseFloatingButtons();
                return;
            }
            
            //Sketch Polygon Line Builder
            if (DrawController.IsPolygonLineBuilderActive && !DrawController.ActiveBuilder.IsIdle)
            {
                SetFloatingButtonStates(true);
                if(((SketchPolygonLineBuilder)DrawController.ActiveBuilder).SelectedLine.IsP2PLine)
                    BtnEnterValue.Visibility = VisibilityStates.Collapsed;
                return;
            }
            
            // Every other state uses the Line and Area layout before the highlighting below.
            SetFloatingButtonStates(false);
            
            //Sketch Polygon Builder
            if (DrawController.IsPolygonBuilderActive && !DrawController.IsAreaPolyBuilderActive && !DrawController.ActiveBuilder.HasValidMoveSelection)
            {
                if (DrawController.IsDoneSelectable)
                {
                    //Sketch Polygon Builder State in Edit mode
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
            //Area Polygon Builder
            else if (DrawController.IsAreaPolyBuilderActive && !DrawController.ActiveBuilder.HasValidMoveSelection)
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
            // Gestures are configured according to whether either drawing button ended up
            // highlighted.
            SetupGestures(BtnAddArea.Selected || BtnAddLine.Selected);
        }
        
        /// <summary>
        /// Starts the next onboarding step only for a new sketch with onboarding switched on.
        /// </summary>
        public void ShowOnboardings()
        {
            if (AreSketchOnPhotoOnboardingsOn && IsNewSketch)
            {
                GetNextOnboardingAction();
            }
        }
        
        public bool HasConnectedDevice()
        {
            return Model.DevicesService.HasConnectedDevice();
        }
        
        /// <summary>
        /// Once the onboarding has been shown, the image source dialog opens; before that, the next
        /// onboarding step runs instead.
        /// </summary>
        public void ShowCorrectSketchOnPhotoDialog()
        {
            if (ModuleOnboardingsAlreadyShown)
            {
                ShowStartUpDialog?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                GetNextOnboardingAction();
            }
        }

        public void SaveImageLocation(string imagePath)
        {
            Model.SaveImageLocation(imagePath);
        }

        public void SaveImageLocation(Stream stream)
        {
            Model.SaveImageLocation(stream);
        }
        
        /// <summary>
        /// The raw image bytes and their dimensions go straight to the model's cache.
        /// </summary>
        public void CacheImage(int imageWidth, int imageHeight, byte[] imageData)
        {
            Model.CacheImage(imageWidth, imageHeight, imageData);
        }

        /// <summary>
        /// The view's image layer bounds are restricted to the new size before the model's image
        /// layer is updated.
        /// </summary>
        public void UpdateImage(int imageWidth, int imageHeight)
        {
            _sketchViewViewModel.RestrictImageLayerBounds(imageWidth, imageHeight, true, true);
            Model.UpdateImageLayer(imageWidth, imageHeight);
        }

        /// <summary>
        /// The file path is stored in CurrentCameraPhotoPath before the file is returned to the
        /// caller.
        /// </summary>
        public File CreateImageFile()
        {
            File image = ImageFileHelper.CreateImageFile();
            CurrentCameraPhotoPath = image.AbsolutePath;
            return image;
        }

        public void ClearTempSketchPhotoIfAny()
        {
            BitmapUtil.DeleteTempSketchFoto();
        }

        /// <summary>
        /// true means a line is selected, so only Enter is visible. false means Line and Area are
        /// visible and Enter is hidden.
        /// </summary>
        protected void SetFloatingButtonStates(bool lineSelectedMode)
        {
            if (lineSelectedMode)
            {
                BtnAddArea.Visibility = VisibilityStates.Collapsed;
                BtnAddLine.Visibility = VisibilityStates.Collapsed;
                BtnEnterValue.Visibility = VisibilityStates.Visible;
            }
            else
            {
                BtnAddArea.Visibility = VisibilityStates.Visible;
                BtnAddLine.Visibility = VisibilityStates.Visible;
                BtnEnterValue.Visibility = VisibilityStates.Collapsed;
            }
        }

        protected void CollapseFloatingButtons()
        {
            BtnAddArea.Visibility = VisibilityStates.Collapsed;
            BtnAddLine.Visibility = VisibilityStates.Collapsed;
            BtnEnterValue.Visibility = VisibilityStates.Collapsed;
        }
        
        /// <summary>
        /// Opens the text dialog only while a label builder is active and the selected label has no
        /// text yet. A label that already has text gets no dialog here.
        /// </summary>
        protected void ShowTextLabelInputDialog()
        {
            if (DrawController.IsSketchLabelBuilderActive)
            {
                var currentText = DrawController.GetSelectedLabelText();
                if (currentText.Equals(""))
                {
                    ShowTextInputDialog(currentText);
                }
            }
        }
        
        protected void ExportToPdfBasicAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_PDFexportBasic");  
            Model.Export((ExportType.PdfBasic));
        }
        
        protected void NotifyShowStartUpDialog()
        {
            ShowStartUpDialog?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each button sends an analytics event named after itself before acting. Enter goes
        /// through CheckMeasurment, which is given the numeric dialog opener as its continuation.
        /// </summary>
        private void SetupFloatingActionButtons()
        {
            BtnAddLine = new ActionButtonViewModelBase()
            {
                TextId = "sketch.draw.button.line",
                Action = (sender) =>
                {
                    SendFirebaseEventWithLocationInApp("Line");
                    Model.SketchController.HandleLineButton();
                }
            };


            BtnAddArea = new ActionButtonViewModelBase()
            {
                TextId = "sketch.draw.button.area",
                Action = (sender) =>
                {
                    SendFirebaseEventWithLocationInApp("Area");
                    Model.SketchController.HandleAreaButton();
                }
            };


            BtnEnterValue = new ActionButtonViewModelBase()
            {
                TextId = "sketch.draw.button.enter",
                Action = (sender) =>
                {
                    SendFirebaseEventWithLocationInApp("EnterValue");
                    CheckMeasurment(() => { GetNumericMeasurementInput(EMeasurementType.PolygonLineMeasurement); });
                }
            };
        }

        /// <summary>
        /// Applies each tag's selected state to the current project or document, depending on the
        /// tag's context: selected tags are added, unselected ones removed. Other contexts are
        /// ignored, so the full tag list can be passed in.
        /// </summary>
        private void UpdateTags(IList<TagItem> tags)
        {
            foreach (var tag in tags)
            {
                if (tag.IsSelected)
                {
                    switch (tag.Context)
                    {
                        case TagItemContext.Project:
                            Model.AddTagToCurrentProject(tag.Tag);
                            break;
                        case TagItemContext.Document:
                            Model.AddTagToCurrentDocument(tag.Tag);
                            break;
                            
                    }
                }
                else
                {
                    switch (tag.Context)
                    {
                        case TagItemContext.Project:
                            Model.RemoveTagFromCurrentProject(tag.Tag);
                            break;
                        case TagItemContext.Document:
                            Model.RemoveTagFromCurrentDocument(tag.Tag);
                            break;
                            
                    }
                }
            }
        }

        /// <summary>
        /// The new switch state is written as the sketch-on-photo onboarding setting.
        /// </summary>
        protected override void SwitchStateChanged(bool newState)
        {
            Model.SettingsService.SetSettingValue("onboarding.sketch_on_photo", newState);
        }

        #region PropertyDialog
        /// <summary>
        /// Follows the line dialog pattern. A null point shows a toast; otherwise color and
        /// description are copied and the edits return through PointStyleDoneAction.
        /// </summary>
        private void DisplayPointPropertyDialog(DrawingSketchPoint point)
        {
            if (point == null)
            {
                ShowToast("sketch.draw.modify.point", false);
                return;
            }

            var pointStyleViewModel = new SketchPointPropertyViewModel
            {
                PointColor = point.DrawingSketchPointStyle.PointColor,
                PointDescription = point.DrawingSketchPointStyle.Description,
            };

            var pointStyleDialogViewModel = new DialogPointPropertyViewModel(PointStyleDoneAction, pointStyleViewModel)
            {
                DialogType = EDialogType.FullScreen,
            };
            NotifyShowPointPropertyDialog(pointStyleDialogViewModel);
        }
        #endregion

        /// <summary>
        /// The cancel action is StartupDialogAbort, so dismissing the source dialog leaves the
        /// page.
        /// </summary>
        private void SetupStartDialogViewModel()
        {
            IList<DialogListItemViewModel> items = new List<DialogListItemViewModel>();
            items.Add(new DialogListItemViewModel("sketch_on_photo.camera", 0, AppContext.TextLocalization,
                OnCameraBtnClick));
            items.Add(new DialogListItemViewModel("sketch_on_photo.gallery", 0, AppContext.TextLocalization,
                OnGalleryBtnClick));
            items.Add(new DialogListItemViewModel("sketch_on_photo.pdf", 0, AppContext.TextLocalization, OnPdfBtnClick));
            _startDialogViewModel = new DialogListViewModel("sketch_on_photo.select_picture", string.Empty,
                "sketch_on_photo.cancel", items, AppContext.TextLocalization, StartupDialogAbort);
        }

        /// <summary>
        /// The validator is seeded with the current text. The done and cancel callbacks capture the
        /// same edit model, so the done action reads whatever the user typed.
        /// </summary>
        private void ShowTextInputDialog(string text)
        {
            IValidator validator = new NameValidator(text);
            var editTextViewModel = new EditTextViewModelBase{Text = text};
            
            EMeasurementType type = EMeasurementType.Text;
            DialogEditTextViewModel = new DialogEditTextViewModel(
                () => { TextInputDialogDoneAction(editTextViewModel , type); },
                () => { InputDialogCancelAction(type); },
                validator, "sketch.draw.dialog.add_text",
                "sketch.draw.dialog.enter_text", "sketch.draw.dialog.save",
                "sketch.draw.dialog.cancel", editTextViewModel, Model.DevicesService);
            
            NotifyShowEditTextDialog(DialogEditTextViewModel);
        }

        private void PointStyleDoneAction(SketchPointPropertyViewModel propertyViewModel)
        {
            DrawController.SetSketchPointStyle(propertyViewModel.PointColor, propertyViewModel.PointDescription);
        }

        /// <summary>
        /// The steps run in this order: a transfer sound plays, the distance is added to the model,
        /// listeners receive the meters, and only then is the value attached to the line that
        /// EvaluateToolbar selected, if any.
        /// </summary>
        private void OnDistanceReceived(object sender, DistanceEventArgs e)
        {
            NotifyPlayInAppSound(SoundsType.MeasureTransfer);
            Model.AddMeasurement(e.DistanceInMeters);
            DistanceReceived?.Invoke(this, e.DistanceInMeters);
            if (_selectedLine != null)
            {
                AddMeasurementOnLine(_selectedLine, e.DistanceInMeters);
            }
        }
        
        /// <summary>
        /// The value is stored in AreaOrVolumeReceivedValue before DrawController.AddText is
        /// called.
        /// </summary>
        private void AddAreaOrVolumeToSketch(string valueAsString)
        {
            AreaOrVolumeReceivedValue = valueAsString;
            
            DrawController.AddText();
        }

        /// <summary>
        /// The title defaults to the generic error key, and a dialog appears only for API errors
        /// (400) and timeouts (1000). Codes 9999 and 100 stay silent, and unknown codes build a
        /// diagnostic text but stay silent too. For example, code 400 with a message containing
        /// "E201" shows the busy dialog.
        /// </summary>
        private void OnError(object sender, WrappedErrorEventArgs e)
        {
            var title = "sketch_on_photo.error_occured";
            var msg = "";
            var withMsg = true;
            switch (e.Code)
            {
                case ErrorCodeApiError:
                    GetErrorMessageForApiError(e.Message, out title, out msg);
                    break;
                case ErrorCodeNoResponseInGivenTimeFrame:
                    GetDeviceBusyMsg(out title, out msg);
                    break;
                case 9999:
                    withMsg = false;
                    break;
                case NoCorespondingCharacteristicFound:
                    withMsg = false;
                    break;
                default:
                    msg = $"ErrorCode = {e.Code}, ErrorMessage = {e.Message}";
                    withMsg = false;
                    break;
            }

            if (withMsg)
            {
                ShowMessageDialog(title, msg);
            }
        }

        /// <summary>
        /// The raw API message is the default text. The busy check runs first and the
        /// wrong-measurement check second, so a message that matches both ends with the distance
        /// error title and text.
        /// </summary>
        private void GetErrorMessageForApiError(string errorMsg, out string title, out string msg)
        {
            title = "sketch_on_photo.error_occured";
            msg = errorMsg;
            if (errorMsg.Contains(ApiErrorBusyDeviceMsg))
            {
                GetDeviceBusyMsg(out title, out msg);
            }
            if (errorMsg.Contains(ApiErrorWrongMeasurementMsg1) || errorMsg.Contains(ApiErrorWrongMeasurementMsg2))
            {
                title = "sketch_on_photo.distance_error";
                msg = "sketch_on_photo.distance_error_msg";
            }
        }

        private void GetDeviceBusyMsg(out string title, out string msg)
        {
            title = "sketch_on_photo.zalvalix_busy";
            // Compares the current device's model string with the string for that enum value: that
            // model gets the leveling message, any other device the generic busy message.
            // CurrentDevice must be set when this runs.
            if (Model.DevicesService.CurrentDevice.DeviceModel.Equals(DeviceUtil.ToDeviceModelString(DeviceModelEnum.S910)))
            {
                msg = "sketch_on_photo.leveling_msg";
            }
            else
            {
                msg = "sketch_on_photo.device_busy_msg";
            }
        }
        
        /// <summary>
        /// When nobody listens to RequestMessageDialog, nothing is built, so errors reported before
        /// the view subscribes show no dialog.
        /// </summary>
        private void ShowMessageDialog(string title, string message)
        {
            if (RequestMessageDialog != null)
            {
                _messageDialogViewModel = new MessageDialogViewModel(title, message, "sketch_on_photo.ok");
                RequestMessageDialog.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnGalleryBtnClick()
        {
            GalleryBtnClickEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Being async void, it must catch its own exceptions: the catch logs, reopens the source
        /// dialog, shows the gallery error and ends the flow. Because of ConfigureAwait(false) and
        /// Task.Run, later steps and the events they raise can run off the UI thread.
        /// </summary>
        private async void OnPdfBtnClick()
        {
            try
            {
                _pdfSelectionState = PdfSelectionState.ShowingPdfPicker;
                var result = await FilePicker.PickAsync(new PickOptions { FileTypes = FilePickerFileType.Pdf }).ConfigureAwait(false);
                // A cancelled picker returns null, which ends the flow and shows the source dialog
                // again.
                if (result == null)
                {
                    _pdfSelectionState = PdfSelectionState.Done;
                    ShowStartUpDialog?.Invoke(this, EventArgs.Empty);
                    return;
                }
                _pdfSelectionState = PdfSelectionState.PdfSelected;
                await Task.Run(async () =>
                {
                    _pdfSelectionState = PdfSelectionState.ComputingPages;
                    var pageCount = await LoadPageCount(result);
                    // For example, a 5-page PDF opens the page selector, whose confirm callback
                    // renders CurrentSelectedPageNumberLogical and whose other callback opens the
                    // file externally. A 1-page PDF, or any count up to 1, renders page 0 straight
                    // away.
                    if (pageCount > 1)
                    {
                        _pageSelectorDialogViewModel = new PageSelectorDialogViewModel(pageCount, 
                            () => {  OpenPdfInExternalViewer(result);  },
                            () => { Task.Run(async () => { await DoRenderPdf(result, _pageSelectorDialogViewModel.CurrentSelectedPageNumberLogical).ConfigureAwait(false);});})
                        {
                            DialogType = EDialogType.Popup
                        };
                        _pdfSelectionState = PdfSelectionState.ShowingPdfPageSelection;
                        ShowPdfSelectorDialog?.Invoke(_pageSelectorDialogViewModel);
                    }
                    else
                    {
                        await DoRenderPdf(result, 0).ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to select and rasterize image", e);
                ShowStartUpDialog?.Invoke(this, EventArgs.Empty);
                ShowMessageDialog(GalleryMessageDialogViewModel);
                _pdfSelectionState = PdfSelectionState.Done;
            }
        }

        /// <summary>
        /// The state is Rendering while the render runs and Done afterwards, whatever happens.
        /// Render failures are only logged and no dialog is shown.
        /// </summary>
        private async Task DoRenderPdf(FileResult result, int pageIndex)
        {
            try
            {
                _pdfSelectionState = PdfSelectionState.Rendering;
                await RenderPdf(result, pageIndex);
            }
            catch (Exception e)
            {
                Logger.Error("Failed to render pdf", e);
            }
            finally
            {
                _pdfSelectionState = PdfSelectionState.Done;
            }
        }

        /// <summary>
        /// The stream lives only for the page count, so RenderPdf opens the file again.
        /// </summary>
        private async Task<int> LoadPageCount(FileResult result)
        {
            using var stream = await result.OpenReadAsync();
            return Model.GetNumberOfPages(stream);
        }

        /// <summary>
        /// The page selector, if any, is dismissed before rasterizing. The page goes to the temp
        /// sketch photo path in BGRA format, with ImageReadyAction passed as the callback.
        /// </summary>
        private async Task RenderPdf(FileResult result, int pageIndex)
        {
            using var strem = await result.OpenReadAsync();
            _pageSelectorDialogViewModel?.DismissDialog();
            Model.RasterizePdf(strem, pageIndex, GetTempSketchPath(), ImageReadyAction, RasterizeColorFormat.Bgra);
        }

        /// <summary>
        /// Rendered PDF pages use the temp sketch photo path held by BitmapUtil.
        /// </summary>
        private static string GetTempSketchPath()
        {
            return BitmapUtil.SketchFotoPath;
        }

        /// <summary>
        /// Runs without being awaited. The file is copied into the app cache directory under its
        /// picked file name and the local path goes to OpenPdfFromPageSelection. Failures are
        /// logged and reported in a message dialog.
        /// </summary>
        private void OpenPdfInExternalViewer(FileResult result)
        {
            Task.Run(async () =>
            {
                try
                {
                    using var stream = await result.OpenReadAsync();
                    string localFilePath = Path.Combine(FileSystem.CacheDirectory, Path.GetFileName(result.FileName));
                    // Any existing copy is deleted first because File.OpenWrite does not truncate,
                    // so a shorter new file would otherwise keep trailing bytes from the old one.
                    if (System.IO.File.Exists(localFilePath))
                    {
                        System.IO.File.Delete(localFilePath);
                    }

                    using (FileStream localFileStream = System.IO.File.OpenWrite(localFilePath))
                    {
                        await stream.CopyToAsync(localFileStream);
                    }
                    OpenPdfFromPageSelection?.Invoke(localFilePath);
                }
                catch (Exception e)
                {
                    Logger.Error("Failed to open pdf", e);
                    ShowMessageDialog("sketch_and_document.import_plan.open_pdf",
                        "sketch_and_document.import_plan.open_pdf_error");
                }
            });
        }

        private void OnCameraBtnClick()
        {
            CameraBtnClickEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The line and polygon are read when the dialog opens and captured by the done callback,
        /// so the entered value applies to that line even if the selection changes while the dialog
        /// is open.
        /// </summary>
        private void GetNumericMeasurementInput(EMeasurementType type)
        {
            var polygonLine = Model.SelectedSketchLine;
            var polygon = Model.DrawingSketchPolygon;

            var measurement = new EditTextViewModelBase();
            // The pattern has two alternatives. One is a feet-and-inch style entry with
            // apostrophe, double-quote and slash parts, such as 12'6"1/2. The other is a plain
            // number of up to seven digits with an optional comma or dot and up to seven decimals,
            // such as 3,25.
            measurement.RegexPattern = "^([\\d]{0,7})([']{1}[\\d]{0,2})([\"]{1}[\\d]{0,2})([/]{1}[\\d]{0,2})|([\\d]{0,7})([,.]{1}[\\d]{0,7})?$";
            measurement.NumericKeyPad = true;

            var rangeValidator = DrawController.GetRangeValidator(type, NumberLocalization);
            var messageId = "sketch.draw.dialog.enter_length";
            var defaultValue = GetDefaultValue(type);

            var editMeasurementViewModel = new DialogEditMeasurementViewModel(
                () => { NumericInputDialogDoneAction(measurement.Text, rangeValidator, type, polygon, polygonLine); },
                () => { InputDialogCancelAction(type); },
                () => { TextInputDialogRemoveAction(type); },
                messageId, MeasureType.Length, rangeValidator, "sketch.draw.dialog.add",
                "sketch.draw.dialog.cancel", "sketch.draw.dialog.remove", measurement);

            NotifyShowEditMeasurementDialog(editMeasurementViewModel);
        }

        /// <summary>
        /// Only line measurements are supported and other types throw. The current measurement of
        /// the selected line becomes the dialog's starting text; NaN, from no measurement or an
        /// inactive builder, gives an empty string.
        /// </summary>
        private string GetDefaultValue(EMeasurementType type)
        {
            var measurement = Double.NaN;
            if (type == EMeasurementType.PolygonLineMeasurement)
            {
                if (DrawController.IsPolygonLineBuilderActive)
                {
                    measurement = ((SketchPolygonLineBuilder)DrawController.ActiveBuilder).SelectedLine.Measurement;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

            if (!Double.IsNaN(measurement))
            {
                // The custom format uses only optional digits: 3.456 becomes "3.46", 0.5 becomes
                // ".5" and 0 becomes an empty string.
                return measurement.ToString("####.##");
            }

            return "";
        }

        /// <summary>
        /// The export items capture the purchase state when they are built, so a purchase change
        /// rebuilds the default toolbar on the UI thread. Without an active activity nothing
        /// happens.
        /// </summary>
        private void PurchasedItemsChanged(object sender, EventArgs e)
        {
            AppCompatActivity activeActivity = ((DistoApplication)Application.Context).ActiveActivity;
            if(activeActivity == null) return;
            
            activeActivity.RunOnUiThread(() =>
            {
                SetupDefaultToolbar();
            });
        }

        #region toolbar

        /// <summary>
        /// The model picks the document, and the callback wraps it in a one-item list for the
        /// project list page of the work manager.
        /// </summary>
        private  void MoveToProjectAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_MoveToProject");
            Model.MoveActiveDocumentToProject(delegate(WorkManagerListItem doc)
            {
                var selected = new List<WorkManagerListItem>();
                selected.Add(doc);

                WorkManagerProjectsListArgs args =
                    new WorkManagerProjectsListArgs(WorkManagerListType.SketchOnPhotoPage, selected);
                AppContext.TryActivateModulePage(typeof(ModuleJarvisWorkManagerModel),
                    typeof(PageWorkManagerProjectListModel), args);
            });
        }


        /// <summary>
        /// Clearing ModuleOnboardingsAlreadyShown sends the next ShowCorrectSketchOnPhotoDialog
        /// down the onboarding path again instead of straight to the source dialog.
        /// </summary>
        private void StartupDialogAbort()
        {
            ModuleOnboardingsAlreadyShown = false;
            AppContext.TryNavigateBack();
        }

        /// <summary>
        /// Builds a new toolbar each call, so PurchasedItemsChanged can call it again. The export
        /// menu is added only when AreMainExportsVisible allows it.
        /// </summary>
        private void SetupDefaultToolbar()
        {
            _defaultToolbar = new ToolbarViewModel();
            if (AreMainExportsVisible())
            {
                _defaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                (position: 1, textId:"sketch.draw.button.share", resourceId: GetImageId("ic_export"))
                {

                    SubItems = GetExportSubItems()
                });
            }

            // The tools menu groups draw settings, text, marker, tag editing and move-to-project,
            // with dividers between the groups.
            _defaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                (position: 2, textId: "sketch.draw.button.tools",
                    resourceId: GetImageId("ic_image_edit"))
                {
                    SubItems = new List<IToolbarItemViewModelBase>
                    {
                        new ToolbarImageTextItemViewModel
                        (position: 1, textId: "settings.draw_settings",resourceId: GetImageId("ic_draw_setting"))
                        {
                            Action = DrawSettingsAction
                        },
                        new ToolbarDividerViewModel(),
                        new ToolbarImageTextItemViewModel
                        (position: 2, textId: "sketch.draw.button.text", resourceId: GetImageId("ic_text"))
                        {
                            Action = () =>
                            {
                                SendFirebaseEventWithLocationInApp("Tools_Text");
                                DrawController.AddText();
                            }
                        },
                        new ToolbarImageTextItemViewModel
                        (position: 3, textId: "sketch.draw.button.marker", resourceId: GetImageId("ic_marker"))
                        {
                            Action = () =>
                            {
                                SendFirebaseEventWithLocationInApp("Tools_Marker");
                                DrawController.DrawMarker();
                            }
                        },
                        new ToolbarDividerViewModel(),
                        new ToolbarImageTextItemViewModel
                        (position: 6, textId: "sketch.draw.button.edit_tags", resourceId: GetImageId("ic_tags"))
                        {
                            Action = EditItemTagsAction
                        },
                        new ToolbarImageTextItemViewModel
                        (position: 7, textId: "sketch.draw.button.move_to_project", resourceId: GetImageId("ic_move_to_proj"))
                        {
                            Action = () =>
                            {
                                MoveToProjectAction();
                            }
                        },
                    }
                });

            _defaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                    (position: 3, textId: "sketch.draw.button.undo", resourceId: GetImageId("ic_undo"))
                {
                    Action = () =>
                    {
                        SendFirebaseEventWithLocationInApp("Undo");
                        Model.Undo();
                    }
                }
            );
            _defaultToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                (position: 4, textId: "sketch.draw.button.new", resourceId: GetImageId("ic_sketch_white"))
                {
                    Action = NewSketchAction
                }
            );
        }
        
        private void DrawSettingsAction()
        {
            SendFirebaseEventWithLocationInApp("Tools_Text");
            AppContext.TryActivateModulePage(typeof(ModuleJarvisSettingsModel), typeof(PageSettingsDrawModel), new SettingsDrawModalArgs());
        }

        private void NewSketchAction()
        {
            if (IsNewBtnAlreadyClicked)
                return;
            // Set before any work starts, so a second tap during the dialog or the background work
            // returns early.
            IsNewBtnAlreadyClicked = true;
            EvaluateProjectAndStartNewSketch();
        }

        private void LoadNewSketch(bool isSingleSketch)
        {
            // Runs on a background task, so the start dialog event and the toolbar updates below
            // happen off the UI thread. Saving comes first so the current sketch is kept before
            // the model is reset.
            Task.Factory.StartNew(() =>
            {
                SendFirebaseEventWithLocationInApp("New");

                Model.SaveSketchOnPhoto();
                // Clear the previously saved sketch image so that if you start a new sketch
                // without taking a new image you dont get the old image and it still
                // correctly saves the new sketch
                ClearTempSketchPhotoIfAny();
                // Set to null EditData on CurrentProject and EditData = null on Document object
                // inside CurrentProject
                Model.SetupNewSketchOnPhoto(isSingleSketch);

                NotifyShowStartUpDialog();

                LockSideMenu();
                EvaluateBackButtonToolbarItem();
            });
        }

        
        /// <summary>
        /// Inside a project the user is asked whether to stay in it. With no project, a
        /// single-document sketch starts directly.
        /// </summary>
        private void EvaluateProjectAndStartNewSketch()
        {
            if (Model.CurrentProjectFile != null)
            {
                OpenStayInProjectDialog();
                return;
            }

            CreateNewSingleDocAction();
        }

        private void OpenStayInProjectDialog()
        {
            // The two callbacks choose between LoadNewSketch(true), a single document, and
            // LoadNewSketch(false), a new sketch. The current project's name fills the message.
            YesNoDialogViewModel stayInProjectDialogViewModel = new YesNoDialogViewModel(CreateNewSingleDocAction, CreateNewSketchAction,
                "export.dialog.stay_in_project", "export.dialog.stay_in_project_description", "general.no",
                "general.yes", Model.CurrentProjectFile.Name);

            NotifyShowYesNoDialog(stayInProjectDialogViewModel);
        }
        
        private  void CreateNewSingleDocAction()
        {
            LoadNewSketch(true);
        }
        
        private void CreateNewSketchAction()
        {
            LoadNewSketch(false);
        }
        
        private void LockSideMenu()
        {
        }
        #endregion

        #region exports
        /// <summary>
        /// Items are filtered by the included-export flags in configuration. The Pro PDF item is
        /// marked for purchase while the feature is not bought, and its action then starts the
        /// purchase flow instead of exporting.
        /// </summary>
        private List<IToolbarItemViewModelBase> GetExportSubItems()
        {
            // Read once here; the closures below keep this value until the toolbar is rebuilt.
            var pdfPurchased = InAppPurchaseHelper.Instance().IsItemPurchised(FunctionalityEnum.JpgPdfExport);

            var pdfExportBasic = GetPdfExportBasicItem();
            var jpgExportItem = new ToolbarImageTextItemViewModel
                (position: 0, textId: "sketch.draw.button.export_to_jpg", resourceId: GetImageId("ic_export_jpeg"))
            {
                EnabledPurchase = false,
                Action = () =>
                {
                    SendFirebaseEventWithLocationInApp("Tools_JPGexport");
                    // Gestures are removed before each export starts.
                    RemoveGestures();
                    Model.Export(ExportType.Jpg);
                }
            };

            var pdfExportPro = new ToolbarImageTextItemViewModel
                (position: 2, textId: "export.pdf.pro", resourceId: GetImageId("ic_export_pdf"))
            {
                EnabledPurchase = !pdfPurchased,
                Action = () =>
                {
                    if (!pdfPurchased)
                    {
                        AppContext.DoOnNotPurchased();
                    }
                    else
                    {
                        RemoveGestures();
                        ExportToPdfAction();
                    }
                }
            };
            
            var includedExport = AppConfigManager.AppConfig.ConfigData.IncludedExport;

            var exportOptions = new List<IToolbarItemViewModelBase>();
            if (includedExport.GetValueOrDefault("jpgExport"))
            {
                exportOptions.Add(jpgExportItem);
            }

            if (includedExport.GetValueOrDefault("pdfBasicExport"))
            {
                exportOptions.Add(pdfExportBasic);
            }

            if (includedExport.GetValueOrDefault("pdfProExport"))
            {
                exportOptions.Add(pdfExportPro);
            }

            return exportOptions;
        }

        /// <summary>
        /// Basic PDF export needs no purchase; it removes gestures and exports with
        /// ExportType.PdfBasic.
        /// </summary>
        private ToolbarImageTextItemViewModel GetPdfExportBasicItem()
        {
            return new ToolbarImageTextItemViewModel
                (position: 1, textId: "sketch.draw.button.export_to_pdf_basic", resourceId:GetImageId("ic_export_pdf"))
                {
                    EnabledPurchase = false,
                    Action = () =>
                    {
                        RemoveGestures();
                        ExportToPdfBasicAction();
                    }
                };
        }
        
        #endregion

        /// <summary>
        /// The add-point and remove-measurement items are kept in fields so EvaluateToolbar can
        /// show or hide them for each selection. Cancel finishes the active builder through
        /// DrawController.Done.
        /// </summary>
        private void SetupPolygonEditToolbar()
        {
            _polygonEditToolbar = new ToolbarViewModel {ShowMenuButton = false};
            _polygonEditToolbar.AddLeftItem(new ToolbarImageTextItemViewModel
                (position: 1, textId: "sketch.draw.button.cancel", resourceId: GetImageId("ic_delete"))
            {
                Action = () =>
                {
                    DrawController.Done();
                }
            });

            ToolbarImageTextItemViewModel toolsItem = new ToolbarImageTextItemViewModel
                (position: 2, textId: "sketch.draw.button.tools", resourceId: GetImageId("ic_image_edit"))
            {
                SubItems = new List<IToolbarItemViewModelBase>
                {
                    new ToolbarImageTextItemViewModel
                        (position: 3, textId: "sketch.draw.button.modify",resourceId: GetImageId("ic_modify"))
                        {
                            Action = EvaluatePropertyDialog
                        },
                }
            };

            _itemAddPoint =  new ToolbarImageTextItemViewModel
                (position: 2, textId: "sketch.draw.button.point", resourceId: GetImageId("ic_linepoint"))
            {
                Action = () =>
                {
                    SendFirebaseEventWithLocationInApp("Point");
                    DrawController.AddPoint();
                }
            };
            toolsItem.SubItems.Add(_itemAddPoint);
            
            _itemRemoveMeasurement = new ToolbarImageTextItemViewModel
                (position: 3, textId: "sketch.draw.button.remove_measurement", resourceId: GetImageId("ic_trash"))
            {
                Action = () =>
                {
                    SendFirebaseEventWithLocationInApp("RemoveMeasurment");
                    DrawController.RemoveMeasurement();
                }
            };
            toolsItem.SubItems.Add(_itemRemoveMeasurement);
            
            _polygonEditToolbar.AddRightItem(toolsItem);

            _polygonEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                (position: 4, textId: "sketch.draw.button.delete", resourceId: GetImageId("ic_trash"))
                {
                    Action = () =>
                    {
                        SendFirebaseEventWithLocationInApp("Delete_SketchFunction");
                        DrawController.Remove();
                    }
                }
            );

            // Undo goes through the model here, the same way as on the default toolbar.
            _polygonEditToolbar.AddRightItem(new ToolbarImageTextItemViewModel
                (position: 3, textId: "sketch.draw.button.undo", resourceId: GetImageId("ic_undo"))
            {
                Action = () =>
                {
                    SendFirebaseEventWithLocationInApp("Undo");
                    Model.Undo();
                }
            });
        }
    }
}
