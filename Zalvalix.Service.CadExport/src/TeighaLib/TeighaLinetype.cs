/*
 * Line patterns; DwgConstants gives sketched lines Dashed and measured lines Continuous.
 */
namespace Zalvalix.Service.CadExport.TeighaLib
{
    public enum TeighaLinetype
    {
        Continuous,
        Dashed,
        ByLayer,
        ByBlock
    }
}
