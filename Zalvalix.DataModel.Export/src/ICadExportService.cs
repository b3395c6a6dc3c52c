/*
 * Declares CAD export of sketches and scenes to DXF or DWG files at a path. Sketch exports come in
 * 2D, 3D (given a Sketch3D) and raw forms. Scene exports take a frame index and a stereo view
 * point.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.DataModel.Export
{
  public interface ICadExportService
  {
    void ExportSketchTo2DDxf(DistoFile documentFile, string path);
    void ExportSketchTo2DDwg(DistoFile documentFile, string path);
    void ExportSketchTo3DDxf(DistoFile documentFile,Sketch3D sketch3D, string path);
    void ExportSketchTo3DDwg(DistoFile documentFile, Sketch3D sketch3D, string path);
    void ExportSketchToRawDxf(DistoFile documentFile, string path);
    void ExportSketchToRawDwg(DistoFile documentFile, string path);
    void ExportSceneTo3DDxf(DistoFile sceneFile, int frameIndex, StereoViewPoint viewPoint, string path);
    void ExportSceneTo3DDwg(DistoFile sceneFile, int frameIndex, StereoViewPoint viewPoint, string path);
  }
}
