/*
 * Abstract layer that answers renderer data requests itself and carries a second id, MapLayerId,
 * beside LayerId; its default Configure does nothing and leaves InitDone false.
 */
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public abstract class MapLocalServiceLayer : MapLayer
    {
        #region Fields

        protected readonly int MapLayerId;

        #endregion Fields

        /// <summary>
        /// Returns whether the request was filled; CompositeWindow.RequestData returns this value
        /// as is.
        /// </summary>
        public abstract bool RequestData(DataRequest request);

        protected MapLocalServiceLayer(int mapLayerId, ICommandExecutor executor, int compositeId, int layerId,
            CameraModel camera)
            : base(executor, compositeId, layerId, camera)
        {
            MapLayerId = mapLayerId;
        }

        public override void Configure()
        {
        }
    }
}
