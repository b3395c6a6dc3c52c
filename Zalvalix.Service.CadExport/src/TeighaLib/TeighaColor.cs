/*
 * Colors for layers and entities; ByLayer and ByBlock take the color of the layer or block.
 */
namespace Zalvalix.Service.CadExport.TeighaLib
{
    public enum TeighaColor
    {
        Black,
        Grey,
        Orange,
        Green,
        Blue,
        Yellow,
        Red,
        White,
        LightBlue,
        DarkBlue,
        ByLayer,
        ByBlock
    }
}
