/*
 * Groups a title text id, the app name and JPG footer text.
 */
namespace Zalvalix.DataModel.Export
{
  public class ExportValues
  {
    public string TitleTextId { get; set; }
    public AppName AppName { get; set; }
    public string JpgExportFooterText { get; set; }
  }
}
