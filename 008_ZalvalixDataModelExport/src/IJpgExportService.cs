using System.IO;
using Zalvalix.DataModel.Common.ZalvalixFileModel;
using Zalvalix.DataModel.Zalvalix;
using Zalvalix.DataModel.Export.SceneExport;

namespace Zalvalix.DataModel.Export
{
  /// <summary>
  /// JPG exports. Overloads without ExportConfig are expected to use the default configuration.
  /// </summary>
  public interface IJpgExportService
  {
    /// <summary>
    /// Writes a base64 image to the output stream along with the given location.
    /// </summary>
    void ExportJpgImageToFile(string base64Data, Stream output, LocationData location);
    void ExportSketchPlan(ZalvalixFile documentFile, Stream output);
    void ExportSketchPlan(ZalvalixFile documentFile, Stream output, ExportConfig exportConfig);
    void ExportSketchOnPhoto(ZalvalixFile documentFile, JpgImage image, Stream output);
    void ExportSketchOnPhoto(ZalvalixFile documentFile, JpgImage image, Stream output, ExportConfig exportConfig);
    void ExportImportPlan(ZalvalixFile documentFile, JpgImage image, Stream output);
    void ExportImportPlan(ZalvalixFile documentFile, JpgImage image, Stream output, ExportConfig exportConfig);
    void ExportScene(ZalvalixFile documentFile, JpgImage image, Stream output, ExportConfig exportConfig);
    void ExportScene(ZalvalixFile documentFile, JpgImage image, Stream output);
  }
}
