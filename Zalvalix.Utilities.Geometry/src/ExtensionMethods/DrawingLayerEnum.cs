namespace Zalvalix.Utilities.Geometry.ExtensionMethods
{
    /// <summary>
    /// Layer ids of a drawing model; DrawingSketchModel keeps its one layer under id 10.
    /// </summary>
    public enum DrawingLayerEnum
    {
        Dynamic = 10
    }
}
