/*
 * Pairs the file details and user details that together form an export header.
 */
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.DataModel.Export
{
  public class ExportHeaderInfo
  {
    public FileDetail FileData { get; set; }
    public UserDetail UserData { get; set; }
  }
}
