/*
 * Declares PDF export of item lists, scenes, sketches, sketches on photos, whole documents,
 * imported plans and 3D sketch measurements, each written to an output stream. Most methods come
 * in pairs that differ only by an ExportConfig argument. Scene exports also differ in whether a
 * picture is passed. Document, import plan and 3D measure exports take a start and an end scene
 * index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export.SceneExport;

namespace Zalvalix.DataModel.Export
{
    public interface IPdfExportService
  {
    /// <summary>
    /// Typed as a plain EventHandler, so any progress details arrive as EventArgs and need a cast
    /// before their members can be read.
    /// </summary>
    event EventHandler ProgressChanged;
    void ExportDistoItems(IList<DistoItemContainer> items, Stream output, string fileName);
    void ExportScene(DistoFile sceneFile, Scene scene, JpgImage picture, Stream output, ExportConfig exportConfig);
    void ExportScene(DistoFile sceneFile, Scene scene, JpgImage picture, Stream output);
    void ExportScene(DistoFile sceneFile, Scene scene, Stream output, ExportConfig exportConfig);
    void ExportScene(DistoFile sceneFile, Scene scene, Stream output);
    void ExportSketchOnPhoto(DistoFile documentFile, JpgImage picture, Stream output);
    void ExportSketchOnPhoto(DistoFile documentFile, JpgImage picture, Stream output, ExportConfig exportConfig);
    void ExportSketchOnPhotoBasic(DistoFile zalvalixFile, JpgImage picture, Stream output);
    void ExportSketchOnPhotoBasic(DistoFile zalvalixFile, JpgImage picture, Stream output, ExportConfig exportConfig);
    void ExportSketch(DistoFile documentFile, Stream output);
    void ExportSketch(DistoFile documentFile, Stream output, ExportConfig exportConfig);
    /// <summary>
    /// The Basic sketch variants take the same arguments as the full sketch exports.
    /// </summary>
    void ExportSketchBasic(DistoFile documentFile, Stream output);
    void ExportSketchBasic(DistoFile documentFile, Stream output, ExportConfig exportConfig);
    /// <summary>
    /// The two indexes pick the range of the document's scenes to put into the PDF.
    /// </summary>
    void ExportDocument(DistoFile zalvalixFile, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig);
    void ExportDocument(DistoFile zalvalixFile, Stream output, int startSceneIndex, int endSceneIndex);
    void ExportImportPlan(DistoFile documentFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig);
    void ExportImportPlan(DistoFile documentFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex);
    void ExportSketchMeasure3D(DistoFile documentFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex);
    void ExportSketchMeasure3D(DistoFile documentFile, JpgImage picture, Stream output, int startSceneIndex, int endSceneIndex, ExportConfig exportConfig);
  }
}
