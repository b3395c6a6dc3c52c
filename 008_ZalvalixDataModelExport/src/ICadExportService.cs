using Zalvalix.DataModel.Common.ZalvalixFileModel;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.DataModel.Export
{
  /// <summary>
  /// Writes sketches and scenes to DXF or DWG files at the given path.
  /// </summary>
  public interface ICadExportService
  {
    void ExportSketchTo2DDxf(ZalvalixFile documentFile, string path);
    void ExportSketchTo2DDwg(ZalvalixFile documentFile, string path);
    void ExportSketchTo3DDxf(ZalvalixFile documentFile,Sketch3D sketch3D, string path);
    void ExportSketchTo3DDwg(ZalvalixFile documentFile, Sketch3D sketch3D, string path);
    void ExportSketchToRawDxf(ZalvalixFile documentFile, string path);
    void ExportSketchToRawDwg(ZalvalixFile documentFile, string path);
    /// <summary>
    /// Scene exports take a frame index and the stereo viewpoint to export.
    /// </summary>
    void ExportSceneTo3DDxf(ZalvalixFile sceneFile, int frameIndex, StereoViewPoint viewPoint, string path);
    void ExportSceneTo3DDwg(ZalvalixFile sceneFile, int frameIndex, StereoViewPoint viewPoint, string path);
  }
}
