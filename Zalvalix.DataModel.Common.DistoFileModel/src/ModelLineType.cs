/*
 * Two model line kinds; Transferred is 0 and thus the default.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum ModelLineType
    {
        Transferred,
        Added
    }
}
