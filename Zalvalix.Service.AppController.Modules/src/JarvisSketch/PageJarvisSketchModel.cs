/*
 * Page model for the sketch screen. It keeps the list of measurements taken during a session and
 * remembers which measurement dialog to reopen after returning from a device page. It also decides
 * whether the user may navigate away from an unfinished sketch. On activation it reads the
 * reference data that a device page passes back, then uses it to reselect a polygon line or to
 * restore a wall-opening builder. It then runs the base activation and records whether the page
 * was reached from the organiser. Reloading stores a preview of a modified sketch and removes the
 * stored document of an empty sketch. It then starts a fresh sketch that keeps the previous sketch
 * type and clears the shared measurement list.
 */
using System.Collections.Generic;
using System.IO;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Service.AppController.Modules.JarvisSketch
{
    public class PageJarvisSketchModel : PageSketchModel
    {
        /// <summary>
        /// The constructor hands in this list and does not copy it. AddMeasurement appends to it
        /// and LoadNewSketchAndDoc clears it, so every other holder of the same list instance sees
        /// both changes.
        /// </summary>
        protected readonly IList<double> _takenMeasurements;
        /// <summary>
        /// Recomputed on each activation by CheckIfFromOrganiser and reset to false when a new
        /// sketch is loaded. IsPageAllowedToNavigate reads it through IsFromOrganiser.
        /// </summary>
        protected bool InternalIsFromOrganiser;

        private readonly IDevicesService _devicesService;
        /// <summary>
        /// Tells the view which measurement dialog to open. OnActivate sets it from the reference
        /// data returned by a device page, and OnDeactivate resets it to None.
        /// </summary>
        private EMeasurementType _showDialogType;

        public IDevicesService DevicesService
        {
            get
            {
                return _devicesService;
            }
        }

        public bool IsFromOrganiser
        {
            get
            {
                return InternalIsFromOrganiser;
            }
        }

        public IList<double> TakenMeasurements { get => _takenMeasurements; }

        public bool IsSmartRoom
        {
            get
            {
                // True only when a sketch service exists and its active sketch is a smart room.
                // With no service the comparison is made against null and yields false.
                return SketchService?.ActiveSketch.SketchType == SketchType.SmartRoom;
            }
        }

        public EMeasurementType ShowDialogType 
        { 
            get => _showDialogType; 
            set => _showDialogType = value; 
        }

        public ISketchDrawController SketchDrawController => _sketchController.SketchDrawController;

        /// <summary>
        /// Null whenever the active builder's root element is not a polygon.
        /// </summary>
        public DrawingSketchPolygon DrawingSketchPolygon => SketchDrawController.ActiveBuilder.RootElement as DrawingSketchPolygon;

        public DrawingSketchLine SelectedSketchLine
        {
            get
            {
                // Only the polygon line builder carries a selected line; in any other builder
                // state this yields null.
                if (SketchDrawController.IsPolygonLineBuilderActive)
                {
                    return ((SketchPolygonLineBuilder)SketchDrawController.ActiveBuilder).SelectedLine;
                }

                return null;
            }
        }

        #region BaseMethods

        public PageJarvisSketchModel(
            ISketchService sketchService,
            DataContext dataContext,
            ProgressContainerModel progressModel,
            ISettingsService settingsService,
            IExportManager exportManager,
            ICmiPersistence cmiPersistence,
            IBitmapUtility bitmapUtility,
            ViewArea viewArea,
            IDevicesService devicesService,
            ISystemIo systemIo,
            IRecentsPersistence recentsPersistence,
            DistoFileService distoFileService,
            IList<double> takenMeasurements,
            IWorkManagerContext wmContext,
            IRelocation relocation)
            : base(
                sketchService,
                dataContext,
                progressModel,
                settingsService,
                exportManager,
                cmiPersistence,
                bitmapUtility,
                viewArea,
                systemIo,
                recentsPersistence,
                distoFileService,
                wmContext,
                relocation)
        {
            // Back navigation from this page leads to the home page of the home module.
            _backModulePage = new ModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel));
            _takenMeasurements = takenMeasurements;
            _devicesService = devicesService;
        }

        public override void OnActivate(ActivationArgs args)
        {
            // Arguments coming back from a device page carry what the user was measuring. A
            // room-height reference reselects that polygon and line. A wall-opening reference
            // restores the saved builder state from its memento. Either one sets the dialog type
            // the view should reopen.
            if (args is DevicesOverviewMeasureSketchArgs mArgs)
            {
                if (mArgs.ReferenceData is JarvisSketchRoomHeightReference jarvisRef)
                {
                    SketchDrawController.Select(jarvisRef.Polygon, jarvisRef.Line);
                    _showDialogType = EMeasurementType.RoomHeight;
                }
                else if (mArgs.ReferenceData is SketchWallOpeningReference openingRef)
                {
                    SketchDrawController.ActiveBuilder = openingRef.Memento.RestoreBuilder();
                    _showDialogType = openingRef.MeasurementType;
                }
            }

            if (args is ActivateExcavationArgs)
            {
                _sketchService.SetSketchModified();
            }

            // The undo stack survives only a return from the device overview or device info pages,
            // so a measurement round trip can still be undone. Any other origin starts with an
            // empty stack.
            if (!(args.Sender.Page is PageDevicesOverviewModel)
             && !(args.Sender.Page is PageDeviceInfoModel))
            {
                _sketchController.SketchDrawController.ResetUndoStack();
            }

            // The organiser flag is computed after the base activation. A FromOrganiser activation
            // also marks the sketch as an existing one rather than a new one.
            base.OnActivate(args);
            InternalIsFromOrganiser = CheckIfFromOrganiser(args);

            if (args is FromOrganiserActivationArgs)
            {
                IsNewSketch = false;
            }
        }

        public override void OnDeactivate(System.Type newModule, System.Type newPage)
        {
            // Clears the pending dialog and deletes the stored document if the sketch ended up
            // empty, both before the base handles the page switch.
            _showDialogType = EMeasurementType.None;
            RemoveCmiFileOnEmptySketch();
            base.OnDeactivate(newModule, newPage);
        }

        public override void OnReload(ActivationArgs args)
        {
            base.OnReload(args);
            // Finishes the current drawing step first. It then stores a preview of the old sketch
            // if that sketch was modified, and loads a fresh one. A new-sketch or empty activation
            // starts polygon drawing right away.
            _sketchController.SketchDrawController.Done();

            TryStorePreview();
            LoadNewSketchAndDoc();

            _sketchController.SketchDrawController.UpdateAll();
            if (args is ActivateNewSketchArgs || args == ActivationArgs.Empty)
            {
                _sketchController.SketchDrawController.DrawPolygon();
            }
            NotifySketchLoaded();
        }
        #endregion BaseMethods

        #region LocalMethods

        public void AddMeasurement(double measurment)
        {
            _takenMeasurements.Add(measurment);
        }

        /// <summary>
        /// Takes a preview only when the sketch service reports a modification, but always clears
        /// the modified flag. A second call therefore does nothing until the sketch changes again.
        /// </summary>
        public void TryStorePreview()
        {
            if (_sketchService.SketchModified)
            {
                StorePreview();
            }

            _sketchService.ResetSketchModified();
        }

        #endregion LocalMethods

        public override void LoadNewSketchAndDoc(ActivateSketchArgs sketchArgs = null)
        {
            // The base load replaces the active sketch, so the current sketch type is saved first
            // and written back onto the new sketch. For example, a room-height sketch reloads as
            // an empty room-height sketch.
            SketchType tempSketchType = SketchService.ActiveSketch.SketchType;
            RemoveCmiFileOnEmptySketch();
            base.LoadNewSketchAndDoc(sketchArgs);
            SketchService.ActiveSketch.SketchType = tempSketchType;
            _takenMeasurements.Clear();
            InternalIsFromOrganiser = false;

            IsNewSketch = true;
        }

        public override void RemoveCmiFileOnEmptySketch()
        {
            // A sketch is removed only if it is empty and backed by a file with a local path.
            // Removal takes it out of the file and out of the recents list.
            if (_sketchService.IsSketchEmpty && _dataContext.File != null && _dataContext.File.LocalPath != null)
            {
                _cmiPersistence.DeleteDocumentFromDistoFile(_dataContext.File, _dataContext.ActiveDocument.Document);
                _recentsPersistence.RemovePlanFromRecents(_dataContext.ActiveDocument.Document);
            }
        }

        public SketchWallOpeningReference GetWallOpeningReferenceForMyDevices(DrawingSketchWallOpening opening, EMeasurementType type)
        {
            // Returns a reference for the device pages only when the active builder is a
            // wall-opening builder. Its memento is what OnActivate later restores.
            if (!_sketchController.SketchDrawController.IsAnyBuilderActive)
            {
                return null;
            }

            if (_sketchController.SketchDrawController.ActiveBuilder is WallOpeningBuilder wob)
            {
                return new SketchWallOpeningReference((WallOpeningBuilderMemento)wob.GetMemento(), type);
            }

            return null;
        }

        protected bool CheckIfFromOrganiser(ActivationArgs args)
        {
            // Counts as coming from the organiser when the sender is any work manager page other
            // than the project list, or when FromOrganiserActivationArgs were used.
            bool isWorkManager = args.Sender.Module is ModuleJarvisWorkManagerModel;
            bool isOverviewPage = args.Sender.Page is PageWorkManagerProjectListModel;
            return (isWorkManager && !isOverviewPage) || args is FromOrganiserActivationArgs;
        }

        public override bool CanExportToJpg()
        {
            return !_sketchService.IsSketchEmpty;
        }

        protected override string GetSquareBase64Data(string originalBase64)
        {
            // Decodes the preview, has the bitmap utility square it with 512 as its size argument,
            // and re-encodes the result as Base64.
            byte[] originalData = System.Convert.FromBase64String(originalBase64);
            byte[] squareData = _bitmapUtility.CreateSquaredImageForOrganiserPreview(originalData, 512);
            return System.Convert.ToBase64String(squareData);
        }

        public bool IsPageAllowedToNavigate(System.Type newPage)
        {
            // Navigation is restricted only for room-height, wall-opening and sketch-on-plan
            // sketches; every other sketch type may leave freely.
            if (SketchService.ActiveSketch.SketchType != SketchType.roomHeight
             && SketchService.ActiveSketch.SketchType != SketchType.wallOpening
             && SketchService.ActiveSketch.SketchType != SketchType.SketchOnPlan)
            {
                return true;
            }

            // An empty sketch, or one opened from the organiser, may always leave.
            if (SketchService.IsSketchEmpty || IsFromOrganiser)
            {
                return true;
            }

            // Otherwise only the settings, device overview, 3D and P2P pages listed here are
            // allowed. For example, a non-empty room-height sketch can open the device overview
            // but not the home page.
            if (newPage == typeof(PageSettingsUserModel)
                || newPage == typeof(PageSettingsDrawModel)
                || newPage == typeof(PageDevicesOverviewModel)
                || newPage == typeof(PageSketch3DModel)
                || newPage == typeof(PageSketchP2PModel)
                || newPage == typeof(PageJarvisSketch3DModel)
                || newPage == typeof(PageJarvisP2PModel))
            {
                return true;
            }

            return false;
        }
    }
}
