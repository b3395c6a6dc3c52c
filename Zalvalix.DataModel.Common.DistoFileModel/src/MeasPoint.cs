namespace Zalvalix.DataModel.Common.DistoFileModel
{
    /// <summary>
    /// Marking of a measured point; a new point style stores the name of its value as colour.
    /// </summary>
    public enum MeasPoint
    {
        None
    }
}
