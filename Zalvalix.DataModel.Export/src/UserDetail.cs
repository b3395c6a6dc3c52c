/*
 * Holds the exporting user's contact and company details for an export header, with the company
 * logo as a JPG image.
 */
using Zalvalix.DataModel.Disto;

namespace Zalvalix.DataModel.Export
{
  public class UserDetail
  {
    public string UserName { get; set; }
    public string UserEmail { get; set; }
    public string UserPosition { get; set; }
    public string UserCompanyName { get; set; }
    public string UserCompanyAddress { get; set; }
    public JpgImage CompanyLogo { get; set; }
  }
}
