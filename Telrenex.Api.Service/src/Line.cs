/*
 * Mutable pair of 2D world points; either end can be replaced after construction through the
 * setters, and nothing requires the two points to differ.
 */
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service
{
    public class Line
    {
        private World2DPoint _startPoint;
        private World2DPoint _endPoint;

        public World2DPoint StartPoint
        {
            get => _startPoint;
            set => _startPoint = value;
        }

        public World2DPoint EndPoint
        {
            get => _endPoint;
            set => _endPoint = value;
        }

        public Line(World2DPoint start, World2DPoint end)
        {
            _startPoint = start;
            _endPoint = end;
        }
    }
}
