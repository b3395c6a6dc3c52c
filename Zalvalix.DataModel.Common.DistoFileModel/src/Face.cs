/*
 * Faces numbered from 0, so NotSet is the default value.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum Face
    {
        NotSet,
        Top,
        Front,
        LeftSide,
        RightSide,
        Space
    }
}
