using System;
using System.Collections.Generic;
using System.IO;
using Zalvalix.DataModel.Common.ZalvalixFileModel;
using Zalvalix.DataModel.Zalvalix;
using Zalvalix.DataModel.Export.SceneExport;

namespace Zalvalix.DataModel.Export
{
    /// <summary>
    /// PDF exports; ProgressChanged raises ExportProgressArgs for each step.
    /// </summary>
    public interface IPdfExportService
  {
    event EventHandler ProgressChanged;
    /// <summary>
    /// Exports several items into one PDF; fileName goes into the header.
    /// </summary>
    void ExportZalvalixItems(IList<ZalvalixItemContainer> items, Stream output, string fileName);
    void ExportScene(ZalvalixFile sceneFile, Scene scene, JpgImage picture, Stream output, ExportConfig exportConfig);
    void ExportScene(ZalvalixFile sceneFile, Scene scene, JpgImage picture, Stream output);
    void ExportScene(ZalvalixFile sceneFile, Scene scene, Stream output, ExportConfig exportConfig);
    void ExportScene(ZalvalixFile sceneFile, Scene scene, Stream output);
    void ExportSketchOnPhoto(ZalvalixFile documentFile, JpgImage picture, Stream output);
    void ExportSketchOnPhoto(ZalvalixFile documentFile, JpgImage picture, Stream output, ExportConfig exportConfig);
    /// <summary>
    /// Basic variants print a reduced layout with the same inputs.
    /// </summary>
    void ExportSketchOnPhotoBasic(ZalvalixFile zalvalixFile, JpgImage picture, Stream output);
    void ExportSketchOnPhotoBasic(ZalvalixFile zalvalixFile, JpgImage picture, Stream output, ExportConfig exportConfig);
    void ExportSketch(ZalvalixFile documentFile, Stream output);
    void ExportSketch(ZalvalixFile documentFile, Stream output, ExportConfig exportConfig);
    void ExportSketchBasic(ZalvalixFile documentFile, Stream output);
    void ExportSketchBasic(ZalvalixFile documentFile, Stream output, ExportConfig exportConfig);
    /// <summary>
    /// Exports scenes from startSceneIndex to endSceneIndex of a document, with the overall scene
    /// count reported through the progress counters.
    /// </summary>
    void ExportDocument(ZalvalixFile zalvalixFile, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig);
    void ExportDocument(ZalvalixFile zalvalixFile, Stream output, int startSceneIndex, int endSceneIndex);
    void ExportImportPlan(ZalvalixFile documentFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig);
    void ExportImportPlan(ZalvalixFile documentFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex);
    void ExportSketchMeasure3D(ZalvalixFile documentFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex);
    void ExportSketchMeasure3D(ZalvalixFile documentFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig);
  }
}
