/*
 * Declares JPG export of Base64 image data with a location, and of sketch plans, sketches on
 * photos, imported plans and scenes. Each export writes to an output stream. Every one of the four
 * drawing kinds has one overload that takes an ExportConfig and one that does not.
 */
using System.IO;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export.SceneExport;

namespace Zalvalix.DataModel.Export
{
  public interface IJpgExportService
  {
    void ExportJpgImageToFile(string base64Data, Stream output, LocationData location);
    void ExportSketchPlan(DistoFile documentFile, Stream output);
    void ExportSketchPlan(DistoFile documentFile, Stream output, ExportConfig exportConfig);
    void ExportSketchOnPhoto(DistoFile documentFile, JpgImage image, Stream output);
    void ExportSketchOnPhoto(DistoFile documentFile, JpgImage image, Stream output, ExportConfig exportConfig);
    void ExportImportPlan(DistoFile documentFile, JpgImage image, Stream output);
    void ExportImportPlan(DistoFile documentFile, JpgImage image, Stream output, ExportConfig exportConfig);
    void ExportScene(DistoFile documentFile, JpgImage image, Stream output, ExportConfig exportConfig);
    void ExportScene(DistoFile documentFile, JpgImage image, Stream output);
  }
}
