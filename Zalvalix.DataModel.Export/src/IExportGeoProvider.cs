/*
 * Renders a map image and looks up an address text for a coordinate pair.
 */
namespace Zalvalix.DataModel.Export
{
  public interface IExportGeoProvider
  {
    byte[] GenerateMap(double latitude, double longitude);
    string ReverseGeocoding(double latitude, double longitude, string languageIsoTwoChar);
  }
}
