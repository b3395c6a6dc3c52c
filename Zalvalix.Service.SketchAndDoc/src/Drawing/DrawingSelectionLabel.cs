/*
 * Keeps the label for the area selection: a start and an end position, a sign, and whether the
 * sketch is scaled. The position objects are created once and then changed in place by Update.
 * References taken from StartPosition or EndPosition therefore always show the latest values, and
 * Position and Length are computed from them on each read.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{

    /// <summary>
    /// Represents the area selection label
    /// </summary>
    public class DrawingSelectionLabel : DrawingElement
    {
        private readonly bool _isSketchScaled;
        private readonly World2DPoint _startPosition;
        private readonly World2DPoint _endPosition;

        /// <summary>
        /// Creates an instance of DrawingSelectionLabel with the specified id.
        /// </summary>
        /// <param name="id">Unique id for the label</param>
        public DrawingSelectionLabel(string id, bool isSketchScaled)
        {
            Id = id;
            _isSketchScaled = isSketchScaled;
            // These instances are never replaced. Update writes their coordinates, so both start
            // at the default World2DPoint until Update is called.
            _startPosition = new World2DPoint();
            _endPosition = new World2DPoint();
        }

        public World2DPoint StartPosition
        {
            get { return _startPosition; }
        }

        public World2DPoint EndPosition
        {
            get { return _endPosition; }
        }

        public World2DPoint Position
        {
            get
            {
                // Recomputed on each access, so it follows every Update with no cached state.
                return LineCalculationHelper.GetSketchLineCenterPoint(_startPosition, _endPosition);
            }
        }

        public double Length
        {
            get
            {
                // Without a scale the distance has no real-world meaning, so NaN is returned in
                // place of a number.
                if (!_isSketchScaled)
                {
                    return double.NaN;
                }

                return World2DPoint.GetDistance(_startPosition, _endPosition);
            }
        }

        public int Sign {get; set;}

        public void Update(World2DPoint newStartPosition, World2DPoint newEndPosition, int sign)
        {
            // Coordinates are copied field by field, so the caller's points are not held and can
            // change later without affecting this label.
            _startPosition.X = newStartPosition.X;
            _startPosition.Y = newStartPosition.Y;
            _endPosition.X = newEndPosition.X;
            _endPosition.Y = newEndPosition.Y;
            Sign = sign;
        }
    }
}
