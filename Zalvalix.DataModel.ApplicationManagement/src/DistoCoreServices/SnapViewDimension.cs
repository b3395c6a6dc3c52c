/*
 * Immutable rectangle given by integer start and end coordinates. The constructor neither checks
 * nor reorders them, so a start may exceed its end, and no width or height is derived.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class SnapViewDimension
    {
        private readonly int _startX;
        private readonly int _startY;
        private readonly int _endX;
        private readonly int _endY;

        public SnapViewDimension(int startX, int startY, int endX, int endY)
        {
            _startX = startX;
            _startY = startY;
            _endX = endX;
            _endY = endY;
        }

        public int StartX { get { return _startX; } }
        public int StartY { get { return _startY; } }
        public int EndX { get { return _endX; } }
        public int EndY { get { return _endY; } }
    }
}
