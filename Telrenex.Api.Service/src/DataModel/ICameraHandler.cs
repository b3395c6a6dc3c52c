/*
 * Camera gesture callbacks for zoom, scroll, rotate and two-finger drag, each with a screen
 * position, plus a query returning a centre position for a screen point.
 */
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Telrenex.Api.Service.DataModel
{
    public interface ICameraHandler
    {
        void OnZoomEvent(World2DPoint screenPos, float delta);
        void OnScroll(World2DPoint screenPos, World2DPoint toPosition);
        World2DPoint GetCenterPosition(World2DPoint screenPos);
        void OnRotate(World2DPoint pos, double delta);
        void OnTwoFingerDrag(double deltaX, double deltaY, World2DPoint pos);
    }
}
