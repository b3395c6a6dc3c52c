/*
 * Sketch element colors numbered from 0, so Black is the default.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum SketchElementColor
    {
        Black,
        Grey,
        Orange,
        Green,
        Blue,
        Yellow,
        Red
    }
}
