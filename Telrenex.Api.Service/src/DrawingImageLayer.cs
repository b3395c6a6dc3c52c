/*
 * Tracks an image layer's readiness, size and cache value, and raises LayerChanged whenever Update
 * sets them.
 */
using System;
using Zalvatia.Framework.Logging;

namespace Telrenex.Api.Service
{
    public class DrawingImageLayer
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DrawingImageLayer));
        public event EventHandler LayerChanged;
        #region Layer properties

        private int _cache = 0;
        private bool _datasetReady = false;
        private int _width;
        private int _height;

        public bool DatasetReady
        {
            get { return _datasetReady; }
        }

        public int Height
        {
            get { return _height; }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Cache
        {
            get { return _cache; }
        }

        /// <summary>
        /// The new values are logged, all four fields are replaced, and then LayerChanged is raised
        /// once, so handlers see a consistent set of values.
        /// </summary>
        public void Update(bool datasetReady, int width, int height, int cache)
        {
            Logger.Info($"Updating layer: dataset ready ={datasetReady}, width ={width} height ={height}, cache={cache}");
            _datasetReady = datasetReady;
            _width = width;
            _height = height;
            _cache = cache;
            NotifyLayerChanged();
        }

        private void NotifyLayerChanged()
        {
            // Handlers are optional; with none attached, nothing is raised.
            if (LayerChanged != null)
            {
                LayerChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Only the ready flag is cleared. Width, height and cache keep their values, and no
        /// LayerChanged event is raised.
        /// </summary>
        public void Reset()
        {
            _datasetReady = false;
        }
    }

}
