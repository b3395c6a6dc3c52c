using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Represents the area selection lines
    /// </summary>
    public class DrawingSelectionLine : DrawingElement
    {
        private readonly World2DPoint _startPoint;
        private readonly World2DPoint _endPoint;

        /// <summary>
        ///     Creates an instance of DrawingSelectionLine with the specified id.
        /// </summary>
        /// <param name="id">Unique id for the line</param>
        public DrawingSelectionLine(string id)
        {
            Id = id;
            _startPoint = new World2DPoint();
            _endPoint = new World2DPoint();
        }

        public World2DPoint StartPoint
        {
            get { return _startPoint; }
        }

        public World2DPoint EndPoint
        {
            get { return _endPoint; }
        }

        /// <summary>
        /// Copies coordinates rather than storing the given points, so later changes to the
        /// arguments leave the line unaltered.
        /// </summary>
        public void Update(World2DPoint newStartPoint, World2DPoint newEndPoint)
        {
            _startPoint.X = newStartPoint.X;
            _startPoint.Y = newStartPoint.Y;
            _endPoint.X = newEndPoint.X;
            _endPoint.Y = newEndPoint.Y;
        }
    }
}
