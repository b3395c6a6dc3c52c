namespace Zalvalix.Service.AppController.Modules.Export.ActionFactory
{
    using System;
    using global::Zalvalix.DataModel.ApplicationManagement.Export;
    using global::Zalvalix.DataModel.Common.DistoFileModel;

    /// <summary>
    /// The export and open actions of the basic PDF operator.
    /// </summary>
    public partial class ExportOperatorPdfBasic
    {
        /// <summary>
        /// Exported PDFs open in the device's PDF viewer.
        /// </summary>
        protected override Action<string> GetOpenAction()
        {
            return DeviceTools.OpenPdf;
        }

        /// <summary>
        /// Basic pdf export action: the sketch without the report header; a sketch on photo is
        /// drawn over its photo.
        /// </summary>
        /// <param name="item">Stores exported item</param>
        /// <returns>Exported file name</returns>
        private string ExportToPdfBasic(IExportItem item)
        {
            var file = item.File;
            switch (file.Content)
            {
                case DistoFileContents.Plan:
                case DistoFileContents.SketchPdf:
                case DistoFileContents.Document:
                    if (file.Document.Sketch.SketchType == SketchType.SketchOnPhoto)
                    {
                        return Persistence.SaveExportToFolder(file, ExtractSketchPhoto(file), _exportConfig, PdfExport.ExportSketchOnPhotoBasic);
                    }

                    return Persistence.SaveExportToFolder(file, _exportConfig, PdfExport.ExportSketchBasic);

                default:
                    throw new ArgumentOutOfRangeException(nameof(file.Content), file.Content, null);
            }
        }
    }
}
