namespace Zalvalix.Service.AppController.Modules.Export.ActionFactory
{
    using System;
    using global::Zalvalix.DataModel.Common.DistoFileModel;

    /// <summary>
    /// The export and open actions of the JPG operator.
    /// </summary>
    public partial class ExportOperatorJpg
    {
        /// <summary>
        /// Exported JPGs open in the device's image viewer.
        /// </summary>
        protected override Action<string> GetOpenAction()
        {
            return DeviceTools.OpenJpg;
        }

        /// <summary>
        /// Renders the sketch plan into "&lt;name&gt;_export.jpg".
        /// </summary>
        private string ExportSketchToJpg(DistoFile file)
        {
            return Persistence.SaveExportToFolder(file, _exportConfig, JpgExport.ExportSketchPlan);
        }

        /// <summary>
        /// Draws the sketch over its photo; a sketch on a floor plan is drawn over the imported
        /// plan.
        /// </summary>
        private string ExportSketchOnPhotoToJpg(DistoFile file)
        {
            var photo = ExtractSketchPhoto(file);
            if (file.Document.Sketch.SketchType == SketchType.SketchOnFloorPlan)
            {
                return Persistence.SaveExportToFolder(file, photo, _exportConfig, JpgExport.ExportImportPlan);
            }

            return Persistence.SaveExportToFolder(file, photo, _exportConfig, JpgExport.ExportSketchOnPhoto);
        }
    }
}
