namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    /// <summary>
    /// Source of image tiles.
    /// </summary>
    public interface ITilesProviderService
    {
        /// <summary>
        /// Returns an image tile of the transmitted lib object image. The tile parameters
        /// must be set by the caller.
        /// Must be used only in an asynchronous way.
        /// </summary>
        /// <param name="tile">image tile with set tile parameters.</param>
		void GetDistoImageTile(DistoCoreImageTile tile);
    }
}
