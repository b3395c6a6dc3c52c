using Zalvalix.DataModel.Common.ZalvalixFileModel;
using Zalvalix.DataModel.Zalvalix;

namespace Zalvalix.DataModel.Export
{
  /// <summary>
  /// Loads the image for a frame index and viewpoint.
  /// </summary>
  public interface IExportImageAccessor
  {
    JpgImage GetImage(int index, StereoViewPoint left);
  }
}
