/*
 * Sheet sizes; DwgConstants holds width and height values for both.
 */
namespace Zalvalix.Service.CadExport.TeighaLib
{
    public enum TeighaPaperFormat
    {
        A3,
        A4
    }
}
