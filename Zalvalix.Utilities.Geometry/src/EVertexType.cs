namespace Zalvalix.Utilities.Geometry
{
    /// <summary>
    /// Kind of a wall outline corner. WallPolygonCalculator marks corners of one room as Inner or
    /// ShortenInner (a corner that folds in and shortens the wall); WallPolygonVertexMerger marks
    /// points of a merged outline as NoEdge (on a straight run), InsideEdge or OutsideEdge.
    /// </summary>
    public enum EVertexType
    {
        None,
        Inner,
        ShortenInner,
        NoEdge,
        InsideEdge,
        OutsideEdge
    }
}
