/*
 * Adapts Android GestureDetector callbacks to IGestureReceiver calls, converting each position to
 * a bottom-left origin by subtracting y from the view height.
 */
using Android.Graphics;
using Android.Opengl;
using Android.Runtime;
using Android.Views;

namespace Telrenex.Api.AndroidWrapper
{
    class GestureListener : GestureDetector.SimpleOnGestureListener
    {
        private readonly GLSurfaceView _view;
        private readonly IGestureReceiver _gestureReceiver;

        public GestureListener(GLSurfaceView view, IGestureReceiver gestureReceiver)
        {
            _view = view;
            _gestureReceiver = gestureReceiver;
        }

        public override void OnLongPress(MotionEvent e)
        {
            var x = e.GetX();
            var y = _view.Height - e.GetY();

            _gestureReceiver.OnLongPress(new PointF(x, y));
        }

        public override bool OnDoubleTap(MotionEvent e)
        {
            var x = e.GetX();
            var y = _view.Height - e.GetY();

            _gestureReceiver.OnDoubleTap(new PointF(x, y));
            return true;
        }

        public override bool OnSingleTapConfirmed(MotionEvent e)
        {
            var x = e.GetX();
            var y = _view.Height - e.GetY();

            _gestureReceiver.OnSingleTap(new PointF(x, y));
            return true;
        }

        public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            // Only single-finger scrolls are forwarded; returning false leaves multi-finger ones
            // unconsumed.
            if (e1.PointerCount != 1 || e2.PointerCount != 1)
            {
                return false;
            }

            var x2 = e2.GetX();
            var y2 = _view.Height - e2.GetY();

            // distanceY is previous minus current y in top-origin pixels, and negating it gives
            // the same step on the flipped axis. Example: y going from 400 to 395 gives distanceY
            // 5, passed as -5, matching flipped y rising by 5.
            _gestureReceiver.OnScroll(new PointF(x2, y2), new PointF(distanceX, -distanceY));
            return true;
        }

        public override bool OnDown(MotionEvent e)
        {
            return true; //in order to make onSingleTabUp work we need to return true on OnDown
        }

        /// <summary>
        /// Fires on every tap's lift, before Android knows whether a second tap follows;
        /// OnSingleTapConfirmed comes later and only when none did.
        /// </summary>
        public override bool OnSingleTapUp(MotionEvent e)
        {
            var x = e.GetX();
            var y = _view.Height - e.GetY();

            _gestureReceiver.OnSingleTapUp(new PointF(x, y));
            return true;
        }

    }
}
