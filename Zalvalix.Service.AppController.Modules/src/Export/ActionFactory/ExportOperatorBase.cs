using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.Export;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.Persistence;
using Zalvatia.Framework.Common.Wrappers;
using Zalvalix.DataModel.Localization;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.Service.AppController.Modules.Export.ActionFactory
{
    /// <summary>
    /// Main operator class that defines action delegates to be executed and other operator parameters.
    /// </summary>
    public abstract class ExportOperatorBase
    {
        /// <summary>
        /// File service for extracting photos of the files.
        /// </summary>
        private readonly DistoFileService _fileService;

        /// <summary>
        /// Persistence layer for already present exports.
        /// </summary>
        protected readonly ExportPersistence Persistence;

        /// <summary>
        /// Pdf export service, needed for export operations.
        /// </summary>
        protected readonly IPdfExportService PdfExport;

        /// <summary>
        /// Cad export service, needed for export operations.
        /// </summary>
        protected readonly ICadExportService CadExport;

        /// <summary>
        /// Jpg export service, needed for export operations.
        /// </summary>
        protected readonly IJpgExportService JpgExport;

        /// <summary>
        /// Export values containing file paths and export folder.
        /// </summary>
        protected readonly ExportValues ExportValues;

        /// <summary>
        /// Interface to bitmap handling.
        /// </summary>
        protected readonly IBitmapUtility BitmapUtility;

        /// <summary>
        /// Service to get text by textId with current language.
        /// </summary>
        protected readonly ITextLocalization TextLocalization;

        /// <summary>
        /// Device tools to get language codes.
        /// </summary>
        protected readonly IDeviceTools DeviceTools;

        /// <summary>
        /// <![CDATA[
        /// <para>Action to open the exported file.</para>
        /// <para>Need for validating input.</para>
        /// <para><see cref="ExportPdfVirtualPrinter"/> by default in PdfBasic case.</para>]]>
        /// </summary>
        /// <param name="filePath">Result file path from export.</param>
        /// <exception cref="ApplicationException">Could not find a pdf viewer.</exception>
        /// <exception cref="System.ComponentModel.Win32Exception"/>
        /// <exception cref="FileNotFoundException">App cannot find extension and therefore give an error for wrong file.</exception>
        /// <exception cref="ArgumentException">For incorrect file paths.</exception>
        protected abstract Action<string> GetOpenAction();

        /// <summary>
        /// Whether the user settings should be evaluated before export.
        /// </summary>
        /// <returns><see cref="Pdf"/>: TRUE;
        /// <see cref="PdfBasic"/>: FALSE;
        /// <see cref="Jpg"/>: TRUE.</returns>
        protected abstract bool ShouldEvaluate();

        /// <summary>
        /// Called when exporting a single export item - also for disto item with container.
        /// </summary>
        protected abstract Func<IExportItem, string> GetExportAction();

        /// <summary>
        /// <para>Called when exporting a multi exportable item, e.g. jpg export.</para>
        /// <para>Return a list of multiple export paths.</para>
        /// </summary>
        /// <remarks>MultipleExport used in jpg export.</remarks>
        protected abstract Func<IExportItem, List<string>> GetMultipleExportAction();

        /// <summary>
        /// Needed for export image oriantation.
        /// </summary>
        public bool DeployItems { get; }

        /// <summary>
        /// Invokes <see cref="GetMultipleExportAction"/>.
        /// </summary>
        public Func<IExportItem, List<string>> MultipleExportAction => GetMultipleExportAction();

        /// <summary>
        /// Invokes <see cref="GetExportAction"/>.
        /// </summary>
        public Func<IExportItem, string> ExportAction => GetExportAction();

        /// <summary>
        /// Each access builds a new delegate through the abstract getter, and the result may be
        /// null.
        /// </summary>
        public Action<string> OpenAction => GetOpenAction();
        /// <summary>
        /// This is evaluated again on every read, from the subclass's ShouldEvaluate.
        /// </summary>
        public bool EvaluationNeeded => ShouldEvaluate();

        /// <summary>
        /// Operator base ctor.
        /// </summary>
        /// <param name="fileService">File service.</param>
        /// <param name="persistence">Persistence.</param>
        /// <param name="pdfExport">Pdf export service.</param>
        /// <param name="cadExport">Cad export service.</param>
        /// <param name="jpgExport">Jpg export service.</param>
        /// <param name="exportValues">Export values.</param>
        /// <param name="bitmapUtility">Bitmap utility service.</param>
        /// <param name="deviceTools">Device tools for retrieving language.</param>
        /// <param name="textLocalization">Service for getting a text from an id.</param>
        /// <param name="deployItems">Deploy export items.</param>
        public ExportOperatorBase(DistoFileService fileService,
                                     ExportPersistence persistence,
                                     IPdfExportService pdfExport,
                                     ICadExportService cadExport,
                                     IJpgExportService jpgExport,
                                     ExportValues exportValues,
                                     IBitmapUtility bitmapUtility,
                                     IDeviceTools deviceTools,
                                     ITextLocalization textLocalization,
                                     bool deployItems)
        {
            _fileService = fileService;
            Persistence = persistence;
            PdfExport = pdfExport;
            CadExport = cadExport;
            JpgExport = jpgExport;
            ExportValues = exportValues;
            BitmapUtility = bitmapUtility;
            DeviceTools = deviceTools;
            TextLocalization = textLocalization;
            DeployItems = deployItems;
        }

        /// <summary>
        /// Loads and extracts current deployed visual who will be used for the export image preview.
        /// </summary>
        /// <returns>Visual as jpg loaded out of a <see cref="DistoFile"/>.</returns>
        protected JpgImage ExtractSketchPhoto(DistoFile file)
        {
            // The sketch photo is extracted using the operator's DeployItems flag, so the same
            // file can produce a different image depending on how the operator was created.
            return _fileService.ExtractSketchPhoto(file, file.ContentId, DeployItems);
        }

        /// <summary>
        /// Loads and extracts current deployed visual who will be used for the export image preview.
        /// </summary>
        /// <returns>Visual as jpg loaded out of a <see cref="DistoFile"/>.</returns>
        protected JpgImage ExtractMeasure3DPhoto(DistoFile file)
        {
            return _fileService.ExtractP2PMeasure3DPhoto(file, file.ContentId, DeployItems);
        }
    }
}
