/*
 * Logs each tile call at debug level, then forwards it with the same arguments to one injected
 * IDistoTiles object. Holding no other state, the service leaves caching, tile lookup and removal
 * entirely to that object.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Disto;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.DistoStereo
{
    public class DistoTilesService : IDistoTilesService, ITilesProviderService
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DistoTilesService));

        private readonly IDistoTiles _distoTiles;

        public DistoTilesService(IDistoTiles distoTiles)
        {
            _distoTiles = distoTiles;
        }

        /// <summary>
        /// Logging reads imageArray.Length first, so a null array throws here before anything is
        /// cached.
        /// </summary>
        public void CachePreviewImage(int imageWidth, int imageHeight, byte[] imageArray)
        {
            Logger.Debug(
                $"Called {nameof(CachePreviewImage)} with parameters : imageWidth = {imageWidth}, imageHeight = {imageHeight}, imageArray.Length = {imageArray.Length}");

            _distoTiles.CacheImage(imageWidth, imageHeight, imageArray);
        }

        /// <summary>
        /// Returns nothing, so any tile data must come back through the passed tile object; a null
        /// tile throws during logging.
        /// </summary>
        public void GetDistoImageTile(DistoCoreImageTile tile)
        {
            Logger.Debug(
                $"Called {nameof(GetDistoImageTile)} with tile : tile.Width = {tile.Width}, tile.Height = {tile.Height}");

            _distoTiles.GetDistoStereoImageTile(tile);
        }

        public void RemoveAllTiles()
        {
            Logger.Debug(
                $"Called {nameof(RemoveAllTiles)}");

            _distoTiles.RemoveAllTiles();
        }
    }
}
