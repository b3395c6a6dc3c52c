/*
 * Image layer that serves tile pixels from a tiles provider service for a drawing image layer, and
 * keeps the renderer's image layer and camera in step with that drawing. SetImageLayer must supply
 * the drawing layer and the service, and Configure must set InitDone, before Initialize or a
 * change event can create anything. Each update creates the image layer if it does not exist yet,
 * otherwise destroys and recreates it, then fits an orthogonal camera to the image bounds.
 * RequestData answers only requests named "Fractal" while the dataset is ready, and fills them
 * with alpha-channel pixels from the primary tile cache.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class MapImageLayer : MapLocalServiceLayer
    {
        #region Fields

        private DrawingImageLayer _layer;
        /// <summary>
        /// Set only by SetImageLayer; while it is null, RequestData returns false.
        /// </summary>
        private ITilesProviderService _service;
        private readonly int _layerId;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(MapImageLayer));
        private const int TileSize = 256;
        private const int ImageLayerPrio = 10;
        private bool _layerCreated;
        /// <summary>
        /// Size recorded when the image layer was last created, compared with the drawing's size on
        /// the next update.
        /// </summary>
        private int _layerWidth;
        private int _layerHeight;

        #endregion Fields

        public MapImageLayer(int mapLayerId, ICommandExecutor executor, int compositeId, int layerId, CameraModel camera) : base(mapLayerId, executor, compositeId, layerId, camera)
        {
            _layerId = layerId;
        }

        public void SetImageLayer(DrawingImageLayer layer, ITilesProviderService service)
        {
            _layer = layer;
            _service = service;
        }

        public override void Configure()
        {
            InitDone = true;
        }

        /// <summary>
        /// Any unmet condition returns false, and CompositeWindow.RequestData passes that false
        /// back to its caller.
        /// </summary>
        public override bool RequestData(DataRequest request)
        {
            if (!InitDone || _service == null || _layer == null || request.Name != "Fractal" ||
                !_layer.DatasetReady)
                return false;

            // The request's int bounds are cast to uint; the tile covers StartX..EndX and
            // StartY..EndY at the requested width and height.
            var tempData = new DistoCoreImageTile
            {
                Height = (uint) request.Height,
                Width = (uint) request.Width,
                StartX = (uint) request.StartX,
                StartY = (uint) request.StartY,
                EndX = (uint) request.EndX,
                EndY = (uint) request.EndY,
                Cache = EDistoImageTileCache.Primary
            };

            // tempData.Data is read right after this call, so the service must fill it before
            // returning.
            _service.GetDistoImageTile(tempData);

            request.Data = tempData.Data;
            request.ColorChannel = ColorChannel.Alpha;
            return true;
        }

        /// <summary>
        /// Resets the created flag so the next update runs the create branch rather than
        /// destroy-and-recreate.
        /// </summary>
        public override void Initialize()
        {
            Logger.Info("Start CreateImageLayer from Initialize");
            _layerCreated = false;
            UpdateImageLayer();
        }

        private void OnImageLayerChanged(object sender, EventArgs e)
        {
            Logger.Info("Start CreateImageLayer from OnImageLayerChanged");
            UpdateImageLayer();
        }

        private void UpdateImageLayer()
        {
            // Before Configure, before SetImageLayer, or while the dataset is not ready, nothing
            // is created; a later LayerChanged event retries.
            if (!InitDone || _layer == null || !_layer.DatasetReady)
                return;

            // An existing layer is destroyed and recreated whether or not its size matches the
            // recorded one.
            if (!_layerCreated)
            {
                CreateImageLayer();
            }
            else if ((_layerHeight == _layer.Height) && (_layerWidth == _layer.Width))
            {
                RemoveLayer();
                CreateImageLayer();
            }
            else
            {
                RemoveLayer();
                CreateImageLayer();
            }

            SetCameraViewBounds();
        }

        private void SetCameraViewBounds()
        {
            // Runs through the executor. The cast throws if Camera is not an
            // OrthogonalCameraModel. The view area spans 0..Width by 0..Height, shown entirely.
            Executor.Execute(() =>
            {
                ((OrthogonalCameraModel) Camera).SetDisplayBoundingBox(new ViewArea(0, _layer.Width, 0, _layer.Height), EViewAreaFitMode.ShowEntireArea);
                Camera.UpdateCamera();
            }, false);
        }

        private void CreateImageLayer()
        {
            // The command gets one less than the drawing size in each dimension: a 1024×768
            // drawing gives Width 1023 and Height 767.
            var createImageLayerCommand = CommandHelper.CreateImageLayer(new ImageLayer
            {
                Id = _layerId,
                Name = "FractalLayer",
                Priority = ImageLayerPrio,
                Width = _layer.Width - 1,
                Height = _layer.Height - 1,
                Tilesize = TileSize,
            });

            Executor.ExecuteCreateLayerCommand(createImageLayerCommand, CompositeId, false);
            
            // Recorded after the create command is sent, so the next update compares against this
            // size.
            _layerWidth = _layer.Width;
            _layerHeight = _layer.Height;
            _layerCreated = true;
            SetCameraViewBounds();
        }

        private void ReloadTiles()
        {
            // Addressed to MapLayerId, not to this layer's own id.
            var reloadTiles = new LayerCommand(new CmdReloadTile { Object = new object()},
                MapLayerId  ,
                false,
                true);

            Executor.ExecuteLayerCommand(reloadTiles, CompositeId, false);
        }

        private void ReloadTileService()
        {
            var cmd = new CmdReloadTileService
            {
                ReloadTileServices = new[] {new ReloadTileService {TileServiceLayer = _layerId}}
            };

            var reloadTileService = new LayerCommand(cmd, MapLayerId, false, true);
            Executor.ExecuteLayerCommand(reloadTileService, CompositeId, false);
        }

        /// <summary>
        /// Subscribes only if SetImageLayer already ran; a layer set later gets no handler until
        /// the next call.
        /// </summary>
        public override void SetupBinding()
        {
            if (_layer != null)
            {
                _layer.LayerChanged += OnImageLayerChanged;
            }
        }

        public override void ReleaseBinding()
        {
            if (_layer != null)
            {
                _layer.LayerChanged -= OnImageLayerChanged;
            }
        }
    }
}
