using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;

namespace Zalvalix.DataModel.ApplicationManagement.Export
{
    /// <summary>
    /// Source of scene images for export.
    /// </summary>
    public interface ISceneImageAccessor
    {
        /// <summary>
        /// Gets the image of the given index and viewpoint.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="viewPoint">The viewpoint</param>
        JpgImage GetImage(int index, StereoViewPoint viewPoint);
    }
}
