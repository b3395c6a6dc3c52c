/*
 * Holds a position in decimal degrees. It prints as latitude then longitude, each as a cardinal
 * letter with degrees, minutes and seconds, by way of LocationPrinter.
 */
namespace Zalvalix.DataModel.Export
{
  public class GeoLocation
  {
    public const string DefaultDegreeFormat = "{0} {1}";
    public double Latitude { get; set; }
    public double Longitude { get; set; }

    public override string ToString()
    {
      var longitudeDegree = new LocationPrinter(Longitude, "E", "W");
      var latitudeDegree = new LocationPrinter(Latitude, "N", "S");
      return string.Format(DefaultDegreeFormat, latitudeDegree.Print(), longitudeDegree.Print());
    }
  }
}
