/*
 * Groups three 2D world points, named common, right and left. They start null and are only set
 * through the properties, so readers must handle unset points.
 */
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingElementPoints
    {
        private World2DPoint _commonPoint;
        private World2DPoint _rightPoint;
        private World2DPoint _leftPoint;

        public World2DPoint CommonPoint
        {
            get { return _commonPoint; }
            set { _commonPoint = value; }
        }

        public World2DPoint RightPoint
        {
            get { return _rightPoint; }
            set { _rightPoint = value; }
        }

        public World2DPoint LeftPoint
        {
            get { return _leftPoint; }
            set { _leftPoint = value; }
        }

    }
}
