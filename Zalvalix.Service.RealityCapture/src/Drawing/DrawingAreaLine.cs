/*
 * Drawing element for one edge of an area: start and end scene points, a computed and a measured
 * length, and a label element owned by this line. Both lengths start as NaN, meaning no value yet,
 * so readers must test them with double.IsNaN rather than against zero.
 */
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingAreaLine : DrawingElement
    {
        /// <summary>
        /// Not set by the constructor, so both points stay null until assigned.
        /// </summary>
        private DrawingScenePoint _startPoint;
        private DrawingScenePoint _endPoint;
        private double _computedLength;
        private double _measuredLength;
        private readonly DrawingSceneAreaLineLabel _label;

        public DrawingAreaLine(string id)
        {
            Id = id;
            _computedLength = double.NaN;
            _measuredLength = double.NaN;
            // The label receives this line and the id with "_label" appended, e.g. "edge1" gives
            // "edge1_label". It is created once and Label has no setter.
            _label = new DrawingSceneAreaLineLabel(this, id + "_label");
        }

        public DrawingScenePoint StartPoint
        {
            get { return _startPoint; }
            set { _startPoint = value; }
        }

        public DrawingScenePoint EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }

        public double MeasuredLength
        {
            get { return _measuredLength; }
            set { _measuredLength = value; }
        }

        public double ComputedLength
        {
            get { return _computedLength; }
            set { _computedLength = value; }
        }

        public DrawingSceneAreaLineLabel Label
        {
            get { return _label; }
        }
    }
}
