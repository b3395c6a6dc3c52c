/*
 * Supplies the user and company details placed in export headers. UserCompanyLogo must hold Base64
 * image text, since the header helper decodes it. ContextUserName fills the client contact of
 * headers built from a bare file name.
 */
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.DataModel.Export
{
  public interface IExportSettings
  {
    string UserName { get; }
    string UserEmail { get; }
    string UserCompanyName { get; }
    string UserCompanyAddress { get; }
    string UserPosition { get; }
    string UserCompanyLogo { get; }
    string ContextUserName { get; }
    
    string UserNameConstant { get; }
    string UserEmailConstant { get; }
    string UserCompanyNameConstant { get; }
    string UserCompanyAddressConstant { get; }
    string UserPositionConstant { get; }
    string UserToMeta(string key);
  }
}
