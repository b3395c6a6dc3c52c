/*
 * Exposes the JPEG export service. Each export method takes a DistoFile, pulls out its document or
 * its first scene, and passes it to a fresh JpgContext. That context also gets the injected
 * localization, calculator factory, export values and logger, and writes the image to the output
 * stream. Overloads without an ExportConfig forward ExportConfig.Default. Snapshot export instead
 * decodes base64 image bytes, lets the bitmap utility stamp them with the app name and the current
 * time, and writes the resulting bytes straight to the stream.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.JpegExport.Jpg;

namespace Zalvalix.Service.JpegExport
{
    /// <summary>
    /// Service interface class for Jpeg export. Basic export class related to PAC.
    /// </summary>
    public class JpgExportInterface : IJpgExportService
    {
        /// <summary>
        /// Dependencies shared by every export call; each call builds its own JpgContext from them,
        /// so no drawing state carries over from one export to the next.
        /// </summary>
        private readonly IBasicNumberLocalization _numberLocalization;
        private readonly ExportValues _exportValues;
        private readonly IExportBitmapUtility _bitmapUtility;
        private readonly ICalculatorFactory _calculatorFactory;
        // ReSharper disable once InconsistentNaming
        private readonly ILogger _logger;

        public JpgExportInterface(IBasicNumberLocalization numberLocalization, ExportValues exportValues, IExportBitmapUtility bitmapUtility, ICalculatorFactory calculatorFactory, ILogger logger)
        {
            _numberLocalization = numberLocalization;
            _exportValues = exportValues;
            _bitmapUtility = bitmapUtility;
            _calculatorFactory = calculatorFactory;
            // The logger may be null; its direct use in this class goes through the
            // null-conditional operator.
            _logger = logger;
        }

        public void ExportSketchPlan(DistoFile documentFile, Stream output)
        {
            ExportSketchPlan(documentFile, output, ExportConfig.Default);
        }

        public void ExportSketchPlan(DistoFile documentFile, Stream output, ExportConfig exportConfig)
        {
            JpgContext context = new JpgContext(_numberLocalization, _calculatorFactory, exportConfig);
            context.ExportSketchPlan(documentFile.Document, _exportValues, output, _logger);
        }

        public void ExportSketchOnPhoto(DistoFile documentFile, JpgImage image, Stream output)
        {
            ExportSketchOnPhoto(documentFile, image, output, ExportConfig.Default);
        }

        public void ExportSketchOnPhoto(DistoFile documentFile, JpgImage image, Stream output, ExportConfig exportConfig)
        {
            JpgContext context = new JpgContext(_numberLocalization, _calculatorFactory, exportConfig);
            context.ExportSketchOnPhoto(image, documentFile.Document, _exportValues, output, _logger);
        }

        /// <summary>
        /// Method for exporting JPG images with the ImportPlanCanvas content added to the given image.
        /// </summary>
        public void ExportImportPlan(DistoFile documentFile, JpgImage image, Stream output)
        {
            ExportImportPlan(documentFile, image, output, ExportConfig.Default);
        }
        
        public void ExportImportPlan(DistoFile documentFile, JpgImage image, Stream output, ExportConfig exportConfig)
        {
            JpgContext context = new JpgContext(_numberLocalization, _calculatorFactory, exportConfig);
            context.ExportImportPlan(image, documentFile.Document, _exportValues, output, _logger);
        }

        public void ExportScene(DistoFile documentFile, JpgImage image, Stream output)
        {
            ExportScene(documentFile, image, output, ExportConfig.Default);
        }

        public void ExportScene(DistoFile documentFile, JpgImage image, Stream output, ExportConfig exportConfig)
        {
            DateTime created;
            // DateTime.TryParse reads the stored timestamp with the current culture; if it cannot
            // be parsed, the local time of the export is used instead.
            if (!DateTime.TryParse(documentFile.CreatedTimeStamp, out created))
            {
                created = DateTime.Now;
            }

            JpgContext context = new JpgContext(_numberLocalization, _calculatorFactory, ExportConfig.Default);
            // Only the first scene is exported, and First throws InvalidOperationException when
            // the file has no scenes. The time is formatted with the invariant culture as hour
            // without a leading zero, minutes, seconds, then day.month.year.
            context.ExportScene(documentFile.Scenes.First(), image, _exportValues, created.ToString("H:mm:ss dd.MM.yyyy", CultureInfo.InvariantCulture), output, _logger, exportConfig);
        }

        /// <summary>
        /// Export library available only for PlanCanvas Photo Export. Snapshot exports with full workscene visible.
        /// </summary>
        public void ExportJpgImageToFile(string base64Data, Stream output, LocationData location)
        {
            DataModel.Disto.JpgImage image = GetSnapShotImageForExport(base64Data);
            ExportJpgImageToFile(image, output);
        }

        public void ExportJpgImageToFile(JpgImage image, Stream output)
        {
            try
            {
                // The whole byte array is written as is; any write error is logged and rethrown
                // with a bare throw so the caller still sees the original exception and stack
                // trace.
                output.Write(image.Data, 0, image.Data.Length);
            }
            catch (Exception exc)
            {
                _logger?.LogError(exc, "Error in exporting Sketch to JPG!");
                throw;
            }
        }

        private JpgImage GetSnapShotImageForExport(string base64Data)
        {
            string created = DateTime.Now.ToString("H:mm:ss dd.MM.yyyy", CultureInfo.InvariantCulture);
            // Convert.FromBase64String throws FormatException on malformed input, before the
            // bitmap utility is reached.
            byte[] bytes = Convert.FromBase64String(base64Data);
            int height;
            int width;
            // The bitmap utility returns the final JPEG bytes and reports their pixel size through
            // the out parameters, which are copied into the returned image.
            byte[] data = _bitmapUtility.CreateJpgExportData(bytes, _exportValues.AppName, created, out width, out height);
            return new JpgImage
            {
                Data = data,
                Width = width,
                Height = height,
            };
        }
    }
}
