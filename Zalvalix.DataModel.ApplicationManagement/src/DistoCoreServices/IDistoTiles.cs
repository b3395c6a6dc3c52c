namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    /// <summary>
    /// Standalone image tile library; Initialize must be called before tiles are cached or read.
    /// </summary>
    public interface IDistoTiles
    {
        /// <summary>
        /// Initializes the library for image tile handling.
        /// </summary>
        /// <param name="configFolder"></param>
        /// <param name="logLevel"></param>
        void Initialize(string configFolder, EDistoCoreLogLevel logLevel);
        
        /// <summary>
        /// Fills the tile whose parameters the caller has set.
        /// </summary>
        void GetDistoStereoImageTile(DistoCoreImageTile tile);        

        /// <summary>
        /// Caches an image so tiles can be read from it.
        /// </summary>
        void CacheImage(int imageWidth, int imageHeight, byte[] imageArray);
        
        /// <summary>
        /// Clears every cached tile.
        /// </summary>
        void RemoveAllTiles();
    }
}
