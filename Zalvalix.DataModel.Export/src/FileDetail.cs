/*
 * Holds file and project details for an export header. ExportHeaderInfoHelper fills it from
 * metadata, a project file or a file name. Fields it does not set stay null, and CreatedOn is
 * DateTime.MinValue when the time stamp was unreadable.
 */
using System;
using System.Collections.Generic;

namespace Zalvalix.DataModel.Export
{
  public class FileDetail
  {
    public string ProjectName { get; set; }
    public string Name { get; set; }
    public string FileName { get; set; }
    public string ProjectDescription { get; set; }
    public string ProjectLocationAddress { get; set; }
    public List<string> Tags { get; set; }
    public GeoLocation Location { get; set; }
    public DateTime CreatedOn { get; set; }
    public string ClientCompanyName { get; set; }
    public string ClientContactName { get; set; }
  }
}
