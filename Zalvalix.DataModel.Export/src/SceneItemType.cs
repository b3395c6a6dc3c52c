/*
 * Kinds of scene item; Unspecified is 0, so it is the default value.
 */
namespace Zalvalix.DataModel.Export
{
    public enum SceneItemType
    {
        Unspecified,
        Stereo,
        SceneArea,
        SceneLine,
        ModelLine
    }
}
