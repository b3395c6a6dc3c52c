/*
 * Declares the callbacks a gesture source raises: taps, long presses, zoom, scroll, rotate and
 * tilt with PointF screen positions and deltas, two-finger drags, touch contact changes, and
 * screen-position updates.
 */
using Android.Graphics;

namespace Telrenex.Api.AndroidWrapper
{
    public interface IGestureReceiver
    {
        void OnSingleTap(PointF pos);
        void OnLongPress(PointF pos);
        void OnSingleTapUp(PointF position);
        void OnDoubleTap(PointF position);
        void OnZoom(PointF center, float delta);
        void OnScroll(PointF position, PointF toPosition);
        void OnRotate(PointF center, double delta);
        void OnTilt(PointF center, float delta);
        void OnContact();
        void OnNoContact();
        void SetScreenPosition(PointF screenPosition);
        void OnTwoFingerDrag(double deltaX, double deltaY);
    }
}
