/*
 * Places an arrowhead inside, at the line's start or end; InsideStart is the default.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc
{
    public enum EArrowHeadPosition
    {
        InsideStart,
        InsideEnd
    }
}
