/*
 * Holds the layers that make up a drawn scene view and forwards updates to them. A dictionary of
 * numbered scene layers, set up with one layer under key 10, receives scene content and selection
 * updates in a loop. Separate layers hold the image and the unmeasurable area. World dimensions
 * are stored here and raise a change event only when they actually change. The unmeasurable-area
 * corner is placed using the stored world size, which is zero until the dimension Update has run.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture.Drawing;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class DrawingSceneModel
    {
        private readonly Dictionary<int, DrawingSceneLayer> _layers;

        public event EventHandler WorldSizeChanged;

        private readonly DrawingSceneLayer _unmeasurableAreaLayer;
        private readonly DrawingImageLayer _imageLayer;

        public DrawingImageLayer ImageLayer
        {
            get { return _imageLayer; }
        }

        public DrawingSceneLayer UnmeasurableAreaLayer
        {
            get { return _unmeasurableAreaLayer; }
        }

        private int _worldSizeX;
        public int WorldSizeX => _worldSizeX;

        private int _worldSizeY;
        public int WorldSizeY => _worldSizeY;

        private const int PreviewImageIndex = 0;

        public DrawingSceneModel()
        {
            // Only key 10 exists, so GetLayer with any other id throws KeyNotFoundException from
            // the dictionary indexer.
            _layers = new Dictionary<int, DrawingSceneLayer>
            {
                {10, new DrawingSceneLayer()}
            };

            _unmeasurableAreaLayer = new DrawingSceneLayer();
            _imageLayer = new DrawingImageLayer();
        }

        public DrawingSceneLayer GetLayer(int layerId)
        {
            return _layers[layerId];
        }

        /// <summary>
        /// Each keyed layer gets the same scene, readiness flag and builder element id; the image
        /// and unmeasurable-area layers are not touched here.
        /// </summary>
        public void Update(Scene scene, bool dataSetReady, string builderElementId)
        {
            foreach (var layerId in _layers.Keys)
            {
                _layers[layerId].Update(scene, dataSetReady, builderElementId);
            }
        }

        public void UpdateSelection(string[] id)
        {
            foreach (var layerId in _layers.Keys)
            {
                _layers[layerId].UpdateSelection(id);
            }
        }

        public void UpdateImageLayer(bool datasetReady, int width, int height, int cache)
        {
            _imageLayer.Update(datasetReady, width, height, cache);
        }

        public void Update(int worldSizeX, int worldSizeY)
        {
            // Raises WorldSizeChanged only when at least one dimension differs; for example,
            // 800x600 followed again by 800x600 raises nothing.
            if (_worldSizeX != worldSizeX || _worldSizeY != worldSizeY)
            {
                _worldSizeX = worldSizeX;
                _worldSizeY = worldSizeY;

                NotifyWorldSizeChanged();
            }
        }

        private void NotifyWorldSizeChanged()
        {
            WorldSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Passes the stored world size, which is 0x0 until Update(worldSizeX, worldSizeY) has set
        /// it.
        /// </summary>
        public void SetMeasurableAreaCornerPoint(PicturePoint measurableAreaCornerPoint)
        {
            _unmeasurableAreaLayer.SetMeasureableAreaCornerPoint(measurableAreaCornerPoint, _worldSizeX, _worldSizeY);
        }


        public void ResetMeasurableAreaCornerPoint()
        {
            _unmeasurableAreaLayer.ResetMeasureableAreaCornerPoint();
        }
    }
}
