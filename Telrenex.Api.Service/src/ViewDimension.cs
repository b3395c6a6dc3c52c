/*
 * Immutable rectangle given by its start and end corners; the constructor accepts any values, so
 * end may be less than start, and no width or height is derived.
 */
namespace Telrenex.Api.Service
{
    public class ViewDimension
    {
        private readonly int _startX;
        private readonly int _startY;
        private readonly int _endX;
        private readonly int _endY;

        public ViewDimension(int startX, int startY, int endX, int endY)
        {
            _startX = startX;
            _startY = startY;
            _endX = endX;
            _endY = endY;
        }

        public int StartX => _startX;

        public int StartY => _startY;

        public int EndX => _endX;

        public int EndY => _endY;
    }
}
