using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Represents a measurement label. Contains the points that are to be displayed
    /// </summary>
    public class DrawingMeasurementLabel : DrawingElement
    {
        private readonly DrawingSketchLine _line;

        public bool InvertedText { get; set; }

        /// <summary>
        ///     Creates an instance of DrawingMeasurementLabel with the specified id and points
        /// </summary>
        /// <param name="id">Unique id for the measurement label</param>
        /// <param name="line">Coordinates for the measurement</param>
        public DrawingMeasurementLabel(string id, DrawingSketchLine line)
        {
            Id = id;
            _line = line;
        }

        public DrawingSketchLine DrawingSketchLine
        {
            get { return _line; }
        }
    }
}
