/*
 * Single-pointer touch callbacks for taps, double tap, long press, move, contact and no-contact,
 * each given only the event's screen position.
 */
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Telrenex.Api.Service.DataModel
{ 
    public interface ITouchHandler
    {
        void OnSingleTapConfirmed(World2DPoint screenPos);
        void OnSingleTapUp(World2DPoint screenPos);
        void OnSingleMove(World2DPoint screenPos);
        void OnContact(World2DPoint screenPos);
        void OnNoContact(World2DPoint screenPos);
        void OnDoubleTap(World2DPoint screenPos);
        void OnLongPress(World2DPoint screenPos);
    }
}
