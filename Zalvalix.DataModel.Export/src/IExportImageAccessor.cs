/*
 * Gets a JPG image by index for a given stereo view point.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.DataModel.Export
{
  public interface IExportImageAccessor
  {
    JpgImage GetImage(int index, StereoViewPoint left);
  }
}
