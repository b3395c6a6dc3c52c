using Zalvalix.DataModel.Zalvalix;
using Zalvalix.DataModel.Common.ZalvalixFileModel;

namespace Zalvalix.DataModel.Export
{
  /// <summary>
  /// Resolves scenes, previews and the parent project for an export.
  /// </summary>
  public interface IExportFileService
  {
    ZalvalixFile GetDocumentScene(ZalvalixFile zalvalixFile, string sceneIdCmiFileName);
    byte[] GetScenePreviewOrThumbnail(ZalvalixFile sceneZalvalixFile, Scene scene);
    Scene DeployStereoDataForImaging(ZalvalixFile zalvalixFile, IdType sceneId);
    ZalvalixFile GetProject(ZalvalixFile zalvalixFile);
  }
}
