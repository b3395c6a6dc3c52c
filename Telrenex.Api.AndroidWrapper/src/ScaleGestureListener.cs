/*
 * Forwards Android pinch-scale updates to the receiver's OnZoom with the focus point in raw view
 * coordinates and the per-event scale factor.
 */
using Android.Graphics;
using Android.Views;

namespace Telrenex.Api.AndroidWrapper
{
    public class ScaleGestureListener : ScaleGestureDetector.SimpleOnScaleGestureListener
    {
        private readonly IGestureReceiver _receiver;

        public ScaleGestureListener(IGestureReceiver receiver)
        {
            _receiver = receiver;
        }

        #region Methods (3)

        // Public Methods (3) 

        public override bool OnScale(ScaleGestureDetector detector)
        {
            var x = detector.FocusX;
            var y = detector.FocusY;
            var center = new PointF(x, y);
            _receiver.OnZoom(center, detector.ScaleFactor);
            return true;
        }

        /// <summary>
        /// Returning true lets the detector keep delivering OnScale for this gesture.
        /// </summary>
        public override bool OnScaleBegin(ScaleGestureDetector detector)
        {
            return true;
        }

        public override void OnScaleEnd(ScaleGestureDetector detector)
        {
        }

        #endregion Methods
    }
}
