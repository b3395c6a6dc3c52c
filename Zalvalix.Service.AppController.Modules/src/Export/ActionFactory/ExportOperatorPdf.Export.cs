namespace Zalvalix.Service.AppController.Modules.Export.ActionFactory
{
    using System;
    using System.Linq;
    using global::Zalvalix.DataModel.ApplicationManagement.Export;
    using global::Zalvalix.DataModel.Common.DistoFileModel;

    /// <summary>
    /// The export and open actions of the full PDF operator.
    /// </summary>
    public partial class ExportOperatorPdf
    {
        /// <summary>
        /// Exported PDFs open in the device's PDF viewer.
        /// </summary>
        protected override Action<string> GetOpenAction()
        {
            return DeviceTools.OpenPdf;
        }

        /// <summary>
        /// Pdf export action: a sketch document (with its scenes) under the report header, or a
        /// scene.
        /// </summary>
        /// <param name="item">Stores exported item</param>
        /// <returns>Exported file name</returns>
        private string ExportToPdf(IExportItem item)
        {
            var file = item.File;
            switch (file.Content)
            {
                case DistoFileContents.Plan:
                case DistoFileContents.SketchPdf:
                case DistoFileContents.Document:
                case DistoFileContents.DocumentAndScenes:
                    return ExportSketchToPdf(file);

                case DistoFileContents.Scene:
                case DistoFileContents.RealityCapturePreview:
                    return Persistence.SaveExportToFolder(file, output => PdfExport.ExportScene(file, file.Scenes.First(), output, _exportConfig));

                default:
                    throw new ArgumentOutOfRangeException(nameof(file.Content), file.Content, null);
            }
        }

        private string ExportSketchToPdf(DistoFile file)
        {
            switch (file.Document.Sketch.SketchType)
            {
                case SketchType.SketchOnPhoto:
                    return Persistence.SaveExportToFolder(file, ExtractSketchPhoto(file), _exportConfig, PdfExport.ExportSketchOnPhoto);

                case SketchType.SketchOnFloorPlan:
                case SketchType.SketchImportPlan:
                    var plan = ExtractSketchPhoto(file);
                    return Persistence.SaveExportToFolder(file, output => PdfExport.ExportImportPlan(file, plan, output, 0, GetEndSceneIndex(file), _exportConfig));

                case SketchType.Measure3D:
                    var photo = ExtractMeasure3DPhoto(file);
                    return Persistence.SaveExportToFolder(file, output => PdfExport.ExportSketchMeasure3D(file, photo, output, 0, GetEndSceneIndex(file), _exportConfig));

                default:
                    // A document with scenes gets its scenes after the sketch.
                    if (file.Document.NumberOfScenes > 0)
                    {
                        return Persistence.SaveExportToFolder(file, output => PdfExport.ExportDocument(file, output, 0, GetEndSceneIndex(file), _exportConfig));
                    }

                    return Persistence.SaveExportToFolder(file, _exportConfig, PdfExport.ExportSketch);
            }
        }

        /// <summary>
        /// Inclusive index of the document's last scene; 0 when it has none.
        /// </summary>
        private static int GetEndSceneIndex(DistoFile file)
        {
            return Math.Max(0, file.Document.NumberOfScenes - 1);
        }
    }
}
