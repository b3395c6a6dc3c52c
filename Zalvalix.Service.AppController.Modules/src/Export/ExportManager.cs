using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.AppController.Modules.Export.ActionFactory;
using Zalvalix.Service.AppController.Modules.Export.Items;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.Persistence;

using System.IO;
using Zalvatia.Framework.Common.Wrappers;
using Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics;
using System.Globalization;
using Zalvalix.Service.CadExport.Exceptions;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.Export
{
    /// <summary>
    /// This component implements the export of a sketch.
    /// </summary>
    public class ExportManager : IExportManager
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ExportManager));
        
        /// <summary>
        /// Firebase export events
        /// </summary>
        private const string FirebaseRealityCapturePdfExportEventId = "rc_export_pdf";
        private const string FirebaseRealityCaptureJpgExportEventId = "rc_export_jpg";
        private const string FirebaseSketchPdfExportEventId = "sketch_export_pdf";
        private const string FirebaseSketchJpgExportEventId = "sketch_export_jpg";
        private const string FirebaseSketchDxfExportEventId = "sketch_export_dxf";
        private const string FirebaseSketchDwgExportEventId = "sketch_export_dwg";

        /// <summary>
        /// Path where file was stored.
        /// </summary>
        private List<string> _exportPathList;

        /// <summary>
        /// Evaluator checking user settings and export duration before export.
        /// </summary>
        private readonly ExportEvaluator _evaluator;

        /// <summary>
        /// Factory creating the export operators.
        /// </summary>
        private readonly ExportOperatorFactory _exportFactory;

        /// <summary>
        /// Operator of the current export.
        /// </summary>
        private ExportOperatorBase _operator;

        /// <summary>
        /// Progress model for export progressbar.
        /// </summary>
        private readonly ProgressContainerModel _progressModel;

        /// <summary>
        /// Analytics service for tracking exports.
        /// </summary>
        private readonly IAnalyticsService _analyticsService;

        /// <summary>
        /// Notify UI on userInfos.
        /// Each component liable for exporting should have this occured event for its purpose. <br />
        /// Eg. application controller presents it in a toast on the home page.
        /// </summary>
        public event EventHandler<UserInfoEventArgs> UserInfoOccured;

        /// <summary>
        /// Notify UI on export progress.
        /// </summary>
        /// <remarks>See <see cref="ExportProgressArgs"/> for progress state sequence.</remarks>
        public event EventHandler<ExportProgressArgs> ExportProgress;

        /// <summary>
        /// Is triggered by Evaluator to display an export info dialog depending on the covered content and export options. 
        /// </summary>
        public event EventHandler<ExportInfoDialogEventArgs> DisplayExportInfo;

        /// <summary>
        /// Is triggered by ExportManager to display an export completed info.
        /// </summary>
        public event EventHandler<ExportType> DisplayExportCompletedDialog;

        /// <summary>
        /// Is triggered by ExportManager to display an export errot dialog.
        /// </summary>
        public event EventHandler<ExportErrorType> DisplayExportErrorDialog;

        /// <summary>
        /// ExportManager's persistence.
        /// </summary>
        private readonly ExportPersistence _persistence;

        /// <summary>
        /// The items to export.
        /// </summary>
        private IList<IExportItem> _exportItems;

        /// <summary>
        /// The amount of export items.
        /// </summary>
        private int _count;

        /// <summary>
        /// Fullpath to the export.
        /// </summary>
        private string _fullExportPath;

        /// <summary>
        /// Current progress step for export progress bar.
        /// </summary>
        private int _currentProgressStep;

        /// <summary>
        /// Total progress steps for export progress bar.
        /// </summary>
        private int _totalProgressSteps;

        /// <summary>
        /// Export type to find out what was exported.
        /// </summary>
        private ExportType _exportType;

        public ExportManager(DistoFileService fileService,
                             ISettingsService settings,
                             ExportPersistence persistence,
                             ProgressContainerModel progressModel,
                             IDeviceTools deviceTools,
                             IPdfExportService pdfExport,
                             ICadExportService cadExport,
                             IJpgExportService jpgExport,
                             ExportValues exportValues,
                             IBitmapUtility bitmapUtility, 
                             ITextLocalization textLocalization,
                             IAnalyticsService analyticsService)
        {
            // fileService is passed as the evaluator's user info service, so DistoFileService must
            // implement IUserInfoService.
            _evaluator = new ExportEvaluator(fileService, settings);
            _evaluator.DisplayExportInfo += OnDisplayExportInfo;
            _analyticsService = analyticsService;

            _persistence = persistence;
            _progressModel = progressModel;
            _exportFactory = new ExportOperatorFactory(fileService, persistence, pdfExport, cadExport, jpgExport, exportValues, bitmapUtility, deviceTools, textLocalization, settings);

            // Display progress
            pdfExport.ProgressChanged += OnExportProgressChanged;
        }

        /// <summary>
        /// Gets the relative export path list to the output folder.
        /// </summary>
        public List<string> ExportPathList => _exportPathList;

        /// <summary>
        /// Full Path to export file - used only after single export for opening.
        /// </summary>
        public string ExportPath => _fullExportPath;

        /// <summary>
        /// Gets the total items to export.
        /// </summary>
        public int TotalItems => _exportItems.Count;

        /// <summary>
        /// Exports the given export items.
        /// </summary>
        /// <param name="items">A list of <see cref="IExportItem"/> items to be exported.</param>
        /// <param name="type">is the export type to be determined.</param>
        public void Export(List<IExportItem> items, ExportType type)
        {
            // The list overload always deploys items and always evaluates the user.
            Export(items, type, true, true);
        }

        /// <summary>
        /// Overload to export a file directly without converting it to an <see cref="IExportItem"/>.
        /// Deployment defaults to FALSE.
        /// </summary>
        /// <param name="file">A file to be exported.</param>
        /// <param name="type">is the export type to be determined.</param>
        public void Export(DistoFile file, ExportType type)
        {
            // Unlike ExportMeasure3D, a single file is exported without deployment.
            Export(GetItems(file), type, false, true);
        }

        /// <summary>
        /// Overload to export a measure3D file directly without converting it to an <see cref="IExportItem"/>.
        /// Deployment defaults to TRUE.
        /// </summary>
        /// <param name="file">A <see cref="DistoFile"/> to be exported.</param>
        /// <param name="type">is the export type to be determined.</param>
        public void ExportMeasure3D(DistoFile file, ExportType type)
        {
            Export(GetItems(file), type, true, true);
        }

        /// <summary>
        /// Overload to export a file directly without converting it to an <see cref="IExportItem"/>.
        /// Deployment defaults to FALSE.
        /// </summary>
        /// <param name="file">A file to be exported.</param>
        /// <param name="type">is the export type to be determined.</param>
        /// <param name="shouldEvalutateUser">Should the export evaluator evaluate the user settings dialog and so on?</param>
        public void Export(DistoFile file, ExportType type, bool shouldEvalutateUser)
        {
            Export(GetItems(file), type, false, shouldEvalutateUser);
        }

        /// <summary>
        /// Overload to export a list of <see cref="DataModel.Disto.DistoItemContainer"/> as pdf.
        /// </summary>
        /// <param name="exportItems">Items to be converted into an exportitem.</param>
        public void ExportToPdf(List<DistoItemContainer> exportItems)
        {
            // This path does not call TrackExportEvents. Its DistoExportItem has a null File,
            // which the tracking lambdas would dereference.
            _exportType = ExportType.Pdf;
            _operator = _exportFactory.GetPdfDistoOperator();
            _exportItems = GetItems(exportItems);

            if (_operator.EvaluationNeeded)
            {
                _evaluator.EvaluateExport(_exportItems, StartExportTask);
            }
            else
            {
                StartExportTask();
            }
        }

        /// <summary>
        /// Exports the items with the given deployment and evaluation options.
        /// </summary>
        /// <param name="items">Items to export.</param>
        /// <param name="type">Export type.</param>
        private void Export(List<IExportItem> items, ExportType type, bool deploymentNeeded, bool shouldEvaluateUser)
        {
            _exportType = type;
            // Every item must have a non-null File, because the tracking lambdas read
            // i.File.Content.
            TrackExportEvents(items, type);
            
            _operator = _exportFactory.GetActionOperator(type, deploymentNeeded);
            _exportItems = items;

            // When shouldEvaluateUser is false, both the user info dialog and the duration
            // confirmation are skipped.
            if (shouldEvaluateUser && _operator.EvaluationNeeded)
            {
                _evaluator.EvaluateExport(_exportItems, StartExportTask);
            }
            else
            {
                StartExportTask();
            }
        }

        /// <summary>
        /// Opens a previously exported file with default viewer.
        /// </summary>
        /// <param name="type">Export type.</param>
        /// <param name="filePath">Relative filepath to be opened.</param>
        public void OpenExportedFile(ExportType type, string filePath)
        {
            try
            {
                // A fresh operator is created without deployment, which replaces _operator for
                // whatever export currently holds it.
                _operator = _exportFactory.GetActionOperator(type, false);
                _operator.OpenAction?.Invoke(filePath);
            }
            catch (ApplicationException ex)
            {
                // The other export types raise no user info here, and the exception is swallowed.
                switch (type)
                {
                    case ExportType.Dxf2D:
                    case ExportType.Dxf2DRoomHeight:
                    case ExportType.Dxf3D:
                    case ExportType.Dwg2D:
                    case ExportType.Dwg2DRoomHeight:
                    case ExportType.Dwg3D:
                        Logger.Error("No compatible cad viewer installed!!", ex);
                        NotifyUserInfoNoCompatibleProgram("Export.no.compatible.cad.program.found");
                        break;
                    case ExportType.Jpg:
                        Logger.Error("No compatible jpg viewer installed!!", ex);
                        NotifyUserInfoNoCompatibleProgram("Export.no.compatible.jpg.program.found");
                        break;
                    case ExportType.Pdf:
                    case ExportType.PdfBasic:
                        Logger.Error("No compatible pdf viewer installed!!", ex);
                        NotifyUserInfoNoCompatibleProgram("Export.no.compatible.pdf.program.found");
                        break;
                }
            }
        }

        /// <summary>
        /// One Firebase event is tracked per content group. An export holding both capture previews
        /// and sketches tracks two events. Capture previews track no event for CAD types.
        /// </summary>
        private void TrackExportEvents(List<IExportItem> items, ExportType type)
        {
            // Track firebase events
            if (items.Any(i => i.File.Content == DistoFileContents.RealityCapturePreview))
            {
                if (type == ExportType.Pdf || type == ExportType.PdfBasic)
                {
                    _analyticsService.TrackEvent(new SimpleEvent(FirebaseRealityCapturePdfExportEventId));
                }
                else if (type == ExportType.Jpg)
                {
                    _analyticsService.TrackEvent(new SimpleEvent(FirebaseRealityCaptureJpgExportEventId));
                }
            }

            if (items.Any(i => i.File.Content == DistoFileContents.SketchNormal || i.File.Content == DistoFileContents.SketchHolding))
            {
                if (type == ExportType.Pdf || type == ExportType.PdfBasic)
                {
                    _analyticsService.TrackEvent(new SimpleEvent(FirebaseSketchPdfExportEventId));
                }
                else if (type == ExportType.Jpg)
                {
                    _analyticsService.TrackEvent(new SimpleEvent(FirebaseSketchJpgExportEventId));
                }
                else if (type == ExportType.Dxf2D || type == ExportType.Dxf2DRoomHeight || type == ExportType.Dxf3D)
                {
                    _analyticsService.TrackEvent(new SimpleEvent(FirebaseSketchDxfExportEventId));
                }
                else if (type == ExportType.Dwg2D || type == ExportType.Dwg2DRoomHeight || type == ExportType.Dwg3D)
                {
                    _analyticsService.TrackEvent(new SimpleEvent(FirebaseSketchDwgExportEventId));
                }
            }
        }

        /// <summary>
        /// Starts the export in a separate tak.
        /// </summary>
        private void StartExportTask()
        {
            // Start is raised on the caller's thread. EndOfExport is raised from the background
            // task after TryExport, whether it succeeded or failed.
            NotifyExportProgress(ExportProgressSteps.Start);

            Task.Factory.StartNew(() =>
            {
                // Disposing this virtual printer changes the cultureinfo, reset this to "en", since this
                //  will mess up all numbers in taskpane, textures of 3d sketch
                //  and something in export too.
                CultureInfo.CurrentCulture = new CultureInfo("en");
                // The operator is read when the task runs. A new export started before then would
                // replace _operator and _exportItems underneath this one.
                TryExport(_operator.ExportAction);
                NotifyExportProgress(ExportProgressSteps.Finished);
            });
        }

        /// <summary>
        /// Invokes delegate action <see cref="_operator.ExportAction"/> and handle export exceptions.
        /// </summary>
        /// <param name="exportAction">Export action to trigger.</param>
        /// <remarks>Handles exceptions of the export and notifies the user about them.</remarks>
        /// <seealso cref="ApplicationException"/><seealso cref="OutOfMemoryException"/>
        private void TryExport(Func<IExportItem, string> exportAction)
        {
            try
            {
                try
                {
                    // The values are reset before each run, so _count and the progress step only
                    // reflect the current export.
                    ResetExportValues();
                    ShowProgressModelAndUpdateText();
                    // _totalProgressSteps is 0 here on every run, because the finally block sets
                    // it back to 0. The bar therefore only starts if something else made it
                    // positive.
                    StartProgressBarIfNeeded();

                    _exportPathList = new List<string>();

                    // Iterate through items and update progressText on each iteration.
                    foreach (var item in _exportItems)
                    {
                        _count++;
                        ShowProgressModelAndUpdateText();
                        // Each item adds one path. The multi-path action is not used here.
                        _exportPathList.Add(exportAction(item));
                        UpdateProgressBarIfNeeded();
                    }

                    // For a single export this is the file to open. When the list is empty it is
                    // null, not the empty string set during the reset.
                    _fullExportPath = _exportPathList.FirstOrDefault();
                    NotifyDisplayExportCompletedDialog(this);
                }
                // Referring to a pdf viewer specific error
                catch (ApplicationException ex)
                {
                    Logger.Error("No Pdf-viewer installed!!", ex);
                    NotifyLocalizedUserInfo("sketch.export.failed_to_open_sketch");
                }// Referring to an IBitmapUtility's GetBitmap() ecxeptions.
                catch (OutOfMemoryException ex)
                {
                    Logger.Error("Failed to get image from imaging lib!", ex);
                    NotifyLocalizedUserInfo("reality_capture.scene.export.out_of_memory");
                }
                catch (RoomHeightZeroException)
                {
                    Logger.Error("No room height detected for export!");
                    NotifyExportNoRoomHeightDetected();
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed to export sketch", ex);
                    NotifyLocalizedUserInfo("work_manager.share.failed_to_export");
                }
            }
            finally
            {
                // The progress state is cleared on success and on every handled failure, so the
                // progress UI never stays visible.
                _totalProgressSteps = 0;
                _progressModel.HideAll();
            }
        }

        /// <summary>
        /// Checks if the exported file can be opened and calls <see cref="NotifyUser"/>.
        /// </summary>
        public void ExportFile()
        {
            // The open attempt runs before the toast, and both read the state left by the last
            // TryExport.
            CheckAndOpenFile();
            NotifyUser();
        }

        /// <summary>
        /// Increments _totalProgressSteps by amount of Items and conditionally starts the progress bar.
        /// </summary>
        private void StartProgressBarIfNeeded()
        {
            if (_totalProgressSteps > 0)
            {
                _totalProgressSteps += TotalItems;
                _progressModel.StartProgressBar();
                _progressModel.SetProgressBarProgress(0);
            }
        }

        /// <summary>
        /// Set next value for progress bar.
        /// </summary>
        private void UpdateProgressBarIfNeeded()
        {
            if (_totalProgressSteps > 0)
            {
                _currentProgressStep++;
                // Integer arithmetic. For example, at step 2 of 3 the bar shows 66, and it reaches
                // 100 only at the last step.
                var newProgressBarValue = 100 * _currentProgressStep / _totalProgressSteps;
                _progressModel.SetProgressBarProgress(newProgressBarValue);
            }
        }

        /// <summary>
        /// Resets value for every export execution.
        /// </summary>
        private void ResetExportValues()
        {
            // First reset variables
            _fullExportPath = string.Empty;
            _count = 0;
            _currentProgressStep = 0;
        }

        /// <summary>
        /// Invokes different UI messages depending on export file/folder and number of items exported.
        /// </summary>
        private void NotifyUser()
        {
            // A run that exported nothing reports that no item was selected, not a path.
            if (_count == 0)
            {
                NotifyLocalizedUserInfo("work_manager.share.export_no_item_selected");
            }
            else if (_count == 1)
            {
                // For one item the toast names the file. For several items it names the containing
                // directory.
                NotifyUserInfoForExport("toast.export.saved_in", _persistence.GetRelativePathToFileOrDirectory(_fullExportPath));
            }
            else
            {
                NotifyUserInfoForExport("toast.export.saved_in", _persistence.GetRelativeDirectoryPath(_fullExportPath));
            }
        }

        /// <summary>
        /// Tries to open current export file. <br />
        /// Notifies the user when no compatible program is found.
        /// </summary>
        private void CheckAndOpenFile()
        {
            // A null or empty path, or one without an extension, is never opened.
            if (Path.HasExtension(_fullExportPath))
            {
                try
                {
                    _operator.OpenAction?.Invoke(_fullExportPath);
                }
                catch (ApplicationException ex)
                {
                    // Unlike OpenExportedFile, this path writes to the console, not the logger.
                    Console.WriteLine(ex);
                    switch (_exportType)
                    {
                        case ExportType.Dxf2D:
                        case ExportType.Dxf2DRoomHeight:
                        case ExportType.Dxf3D:
                        case ExportType.Dwg2D:
                        case ExportType.Dwg2DRoomHeight:
                        case ExportType.Dwg3D:
                            NotifyUserInfoNoCompatibleProgram("Export.no.compatible.cad.program.found");
                            break;
                        case ExportType.Jpg:
                            NotifyUserInfoNoCompatibleProgram("Export.no.compatible.jpg.program.found");
                            break;
                        case ExportType.Pdf:
                        case ExportType.PdfBasic:
                            NotifyUserInfoNoCompatibleProgram("Export.no.compatible.pdf.program.found");
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows progress animation with or without additional texts on current export.
        /// </summary>
        private void ShowProgressModelAndUpdateText()
        {
            // The counter text "count of total" is only shown for batches. A single export shows a
            // plain spinner.
            if (TotalItems > 1)
            {
                var substitutions = new[] { _count.ToString(), TotalItems.ToString() };
                _progressModel.ShowProgressCircle("work_manager.export.export_progress", substitutions);
            }
            else
            {
                _progressModel.ShowProgressCircle();
            }
        }

        /// <summary>
        /// Provide a list with an export item.
        /// </summary>
        /// <param name="exportItems">Item to convert.</param>
        /// <returns>Converted export items.</returns>
        private List<IExportItem> GetItems(List<DistoItemContainer> exportItems)
        {
            // The whole container list is wrapped in one item, so TotalItems is 1 and the time
            // estimate counts it once.
            var items = new List<IExportItem>() { new DistoExportItem(exportItems) };
            return items;
        }

        /// <summary>
        /// Provide a list with an export item.
        /// </summary>
        /// <param name="file">File to convert to export item.</param>
        /// <returns>Converted export items.</returns>
        private List<IExportItem> GetItems(DistoFile file)
        {
            var items = new List<IExportItem>() { new ExportItem(file) };
            return items;
        }

        /// <summary>
        /// Helper method for invoking the event handler.
        /// </summary>
        private void NotifyExportProgress(ExportProgressSteps step)
        {
            ExportProgress?.Invoke(this, new ExportProgressArgs(step));
        }

        /// <summary>
        /// Helper method for invoking the event handler (without format string parameter).
        /// </summary>
        private void NotifyLocalizedUserInfo(string textId)
        {
            UserInfoOccured?.Invoke(this, new UserInfoEventArgs(textId, true));
        }

        /// <summary>
        /// Helper method for invoking the event handler.
        /// </summary>
        private void NotifyUserInfoForExport(string textId, string fullPath)
        {
            UserInfoOccured?.Invoke(this, new UserInfoEventArgs(textId, fullPath, true, true));
        }

        /// <summary>
        /// Helper method for invoking the event handler.
        /// </summary>
        private void NotifyUserInfoNoCompatibleProgram(string textId)
        {
            UserInfoOccured?.Invoke(this, new UserInfoEventArgs(textId, true, true));
        }

        /// <summary>
        /// Occures when export policies needs to display a specific user dialog.
        /// </summary>
        private void OnDisplayExportInfo(object sender, ExportInfoDialogEventArgs eventArgs)
        {
            NotifyDisplayExportInfo(eventArgs);
        }

        /// <summary>
        /// Occurs when pdf export progressed. Updates the progress value. 
        /// </summary>
        private void OnExportProgressChanged(object sender, EventArgs e)
        {
            var progressArgs = e as ExportProgressArgs;
            if (progressArgs != null)
            {
                // Only scene steps move the bar. The other steps reported by the PDF service
                // are ignored.
                if (progressArgs.Step == ExportProgressSteps.PreparingScenes)
                {
                    UpdateProgressBarIfNeeded();
                }
            }
        }

        /// <summary>
        /// Helper method for invoking the event handler.
        /// </summary>
        private void NotifyDisplayExportInfo(ExportInfoDialogEventArgs eventArgs)
        {
            DisplayExportInfo?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Helper method for invoking the event handler.
        /// </summary>
        private void NotifyDisplayExportCompletedDialog(object sender)
        {
            DisplayExportCompletedDialog?.Invoke(this, _exportType);
        }

        /// <summary>
        /// Helper method for invoking the event handler.
        /// </summary>
        private void NotifyExportNoRoomHeightDetected()
        {
            DisplayExportErrorDialog?.Invoke(this, ExportErrorType.RoomHeightZero);
        }

    }
}
