using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Represents a 3D measurement label. Contains the points that are to be displayed
    /// </summary>
    public class DrawingLineMeasurementLabel3D : DrawingElement
    {
        private readonly DrawingSketchLine3D _line;

        /// <summary>
        ///     Gets the line
        /// </summary>
        public DrawingSketchLine3D SketchLine3D
        {
            get { return _line; }
        }

        /// <summary>
        ///     Creates an instance of DrawingLineMeasurementLabel3D with the specified id and points
        /// </summary>
        /// <param name="id">Unique id for the measurement label</param>
        /// <param name="line">Line</param>
        public DrawingLineMeasurementLabel3D(string id, DrawingSketchLine3D line)
        {
            _line = line;
            Id = id;
        }
    }
}
