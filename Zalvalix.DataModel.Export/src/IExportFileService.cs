/*
 * Finds a document's scene file and project file, gives scene preview or thumbnail bytes, and
 * prepares stereo data for imaging a scene by id.
 */
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.Export
{
  public interface IExportFileService
  {
    DistoFile GetDocumentScene(DistoFile zalvalixFile, string sceneIdCmiFileName);
    byte[] GetScenePreviewOrThumbnail(DistoFile sceneZalvalixFile, Scene scene);
    Scene DeployStereoDataForImaging(DistoFile zalvalixFile, IdType sceneId);
    DistoFile GetProject(DistoFile zalvalixFile);
  }
}
