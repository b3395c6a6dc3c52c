using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Represents the crosshair lines
    /// </summary>
    public class DrawingCrosshairLine : DrawingElement
    {
        private DrawingSketchPoint _endPoint;
        private DrawingSketchPoint _startPoint;

        /// <summary>
        ///     Creates an instance of DrawingCrosshairLine with the specified id.
        /// </summary>
        /// <param name="id">Unique id for the line</param>
        public DrawingCrosshairLine(string id)
        {
            // Start and end are made non-null at once so callers can set coordinates without
            // checks; the setters may still replace them.
            Id = id;
            _startPoint = new DrawingSketchPoint();
            _startPoint.Position = new World2DPoint();
            _endPoint = new DrawingSketchPoint();
            _endPoint.Position = new World2DPoint();
        }

        /// <summary>
        ///     Gets or sets the starting point
        /// </summary>
        public DrawingSketchPoint StartPoint
        {
            get { return _startPoint; }
            set { _startPoint = value; }
        }

        /// <summary>
        ///     Gets or sets the ending point
        /// </summary>
        public DrawingSketchPoint EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }
    }
}
