/*
 * Line weights for layers and lines. SceneDwg3DFactory creates its layer with Default, while
 * DwgRawFactory draws its lines with ByLayer, so they inherit the weight of their layer.
 */
namespace Zalvalix.Service.CadExport.TeighaLib
{
    public enum TeighaLineWeight
    {
        LineWeight000,
        LineWeight005,
        LineWeight009,
        LineWeight013,
        LineWeight015,
        LineWeight018,
        LineWeight020,
        LineWeight025,
        LineWeight030,
        LineWeight035,
        LineWeight040,
        LineWeight050,
        LineWeight053,
        LineWeight060,
        LineWeight070,
        LineWeight080,
        LineWeight090,
        LineWeight100,
        LineWeight106,
        LineWeight120,
        LineWeight140,
        LineWeight158,
        LineWeight200,
        LineWeight211,
        ByLayer,
        ByBlock,
        Default
    }
}
