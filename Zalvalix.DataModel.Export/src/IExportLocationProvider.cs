/*
 * Supplies location data for an export to use.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.Export
{
  public interface IExportLocationProvider
  {
    LocationData GetLocation();
  }
}
