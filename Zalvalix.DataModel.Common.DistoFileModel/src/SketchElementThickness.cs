/*
 * Six thickness levels numbered from 0, so ThicknessLevel1 has value 0 and is the default.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum SketchElementThickness
    {
        ThicknessLevel1,
        ThicknessLevel2,
        ThicknessLevel3,
        ThicknessLevel4,
        ThicknessLevel5,
        ThicknessLevel6,
    }
}
