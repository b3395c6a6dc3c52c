/*
 * Adds preview image caching and tile removal to the tile provider contract.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public interface IDistoTilesService : ITilesProviderService
    {
        void CachePreviewImage(int imageWidth, int imageHeight, byte[] imageArray);

        void RemoveAllTiles();
    }
}
