/*
 * Wraps a stored sketch line, its two end points, a measurement label and a line style as one
 * drawing element. The end points and the label can be nested elements of the line. The
 * constructors either build blank points or wrap the points of an existing SketchLine, converting
 * them through the shared ICoordinateConverter. GetSketchLine writes the current point positions,
 * style and description back into the wrapped SketchLine. Measurement, IsMeasured and
 * ProjectedLength are read from that SketchLine rather than from separate fields.
 */
using Zalvalix.Utilities.Geometry;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

using Telrenex.Api.Service;
using MathNet.Numerics.LinearAlgebra;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingSketchLine : DrawingElement
    {
        private readonly SketchLine _sketchLine;
        private DrawingSketchPoint _startPoint;
        private DrawingSketchPoint _endPoint;
        private DrawingMeasurementLabel _lineMeasurementLabel;
        private DrawingSketchLineStyle _drawingSketchLineStyle;

        private string _description;
        private readonly int _lineIndex;
        /// <summary>
        /// Counter for point ids; each GetNextPointId call uses it and then increments it, so the
        /// start point gets suffix "_p0" and the end point "_p1".
        /// </summary>
        private int _pointIndex;

        /// <summary>
        /// Only the constructor that takes a polygon direction assigns this; the other constructors
        /// leave it at the enum's default value.
        /// </summary>
        Zalvalix.Core.DistoMath.EPolygonDirection _polygonDirection;

        private readonly ICoordinateConverter _coordinateConverter;

        /// <summary>
        /// Creates an empty line whose two hidden points sit at a default World2DPoint; the points
        /// and label are not added to NestedElements here.
        /// </summary>
        public DrawingSketchLine(int lineIndex, ICoordinateConverter coordinateConverter)
        {
            _lineIndex = lineIndex;
            _coordinateConverter = coordinateConverter;

            _pointIndex = 0;
            NestedElements = new ElementCollection();

            // Id must be set before the point ids are made, because GetNextPointId puts Id in
            // front of each point's suffix.
            Id = GetNextLineId();

            _startPoint = new DrawingSketchPoint(GetNextPointId(), new World2DPoint()) { IsVisible = false };
            _endPoint = new DrawingSketchPoint(GetNextPointId(), new World2DPoint()) { IsVisible = false };
            // The new SketchLine is built from the converted points, so it starts with the same
            // positions as the drawing points.
            _sketchLine = new SketchLine(_startPoint.GetSketchPoint(coordinateConverter), _endPoint.GetSketchPoint(coordinateConverter));
            _lineMeasurementLabel = new DrawingMeasurementLabel(GetNextLineLabelId(), this) { IsVisible = false };
            _drawingSketchLineStyle = new DrawingSketchLineStyle();


            _description = string.Empty;
        }

        /// <summary>
        /// Wraps an existing SketchLine, converting its stored end points into drawing points and
        /// taking over its style, measured flag and description.
        /// </summary>
        public DrawingSketchLine(SketchLine line, int lineIndex, ICoordinateConverter coordinateConverter)
        {
            _lineIndex = lineIndex;
            _sketchLine = line;
            _coordinateConverter = coordinateConverter;

            _pointIndex = 0;
            NestedElements = new ElementCollection();
            Id = GetNextLineId();

            _startPoint = new DrawingSketchPoint(GetNextPointId(), line.StartPoint, _coordinateConverter) { IsVisible = false };
            NestedElements.Add(_startPoint);
            _endPoint = new DrawingSketchPoint(GetNextPointId(), line.EndPoint, _coordinateConverter) { IsVisible = false };
            NestedElements.Add(_endPoint);
            // Unlike the empty-line constructor, this label starts visible and is nested together
            // with both end points.
            _lineMeasurementLabel = new DrawingMeasurementLabel(GetNextLineLabelId(), this) { IsVisible = true };
            NestedElements.Add(_lineMeasurementLabel);
            _drawingSketchLineStyle = new DrawingSketchLineStyle(line.LineStyle, line.IsMeasured);
            _description = line.Description;
        }


        /// <summary>
        /// Uses end points and an id built elsewhere, so the point ids and Id are not generated
        /// here; only the label id is derived from this line's index.
        /// </summary>
        public DrawingSketchLine(SketchLine line, DrawingSketchPoint startPoint, DrawingSketchPoint endPoint, int lineIndex, string id,
            ICoordinateConverter coordinateConverter, Zalvalix.Core.DistoMath.EPolygonDirection polygonDirection)
        {
            _lineIndex = lineIndex;
            _polygonDirection = polygonDirection;

            Id = id;
            _sketchLine = line;
            _startPoint = startPoint;
            _endPoint = endPoint;
            _coordinateConverter = coordinateConverter;
            NestedElements.Add(_startPoint);
            NestedElements.Add(_endPoint);
            _lineMeasurementLabel = new DrawingMeasurementLabel(GetNextLineLabelId(), this) { IsVisible = true };
            NestedElements.Add(_lineMeasurementLabel);
            _drawingSketchLineStyle = new DrawingSketchLineStyle(line.LineStyle, line.IsMeasured);
            _description = line.Description;
        }

        /// <summary>
        /// Builds a line between two known positions with visible points and a hidden label; this
        /// constructor does not assign a line index.
        /// </summary>
        public DrawingSketchLine(World2DPoint start, World2DPoint end, ICoordinateConverter coordinateConverter)
        {
            _coordinateConverter = coordinateConverter;

            NestedElements = new ElementCollection();
            Id = GetNextLineId();

            _startPoint = new DrawingSketchPoint(GetNextPointId(), start) { IsVisible = true };
            _endPoint = new DrawingSketchPoint(GetNextPointId(), end) { IsVisible = true };
            _sketchLine = new SketchLine(_startPoint.GetSketchPoint(coordinateConverter), _endPoint.GetSketchPoint(coordinateConverter));
            _lineMeasurementLabel = new DrawingMeasurementLabel(GetNextLineLabelId(), this) { IsVisible = false };
            _drawingSketchLineStyle = new DrawingSketchLineStyle();
            _description = string.Empty;
        }

        /// <summary>
        /// Copies the drawing state back into the same SketchLine instance and returns it, so
        /// callers receive the wrapped object, not a copy.
        /// </summary>
        public SketchLine GetSketchLine()
        {
            _sketchLine.StartPoint = _startPoint.GetSketchPoint(_coordinateConverter);
            _sketchLine.EndPoint = _endPoint.GetSketchPoint(_coordinateConverter);

            _sketchLine.LineStyle = _drawingSketchLineStyle.GetLineStyle();

            _sketchLine.Description = _description;

            return _sketchLine;
        }

        public DrawingSketchPoint StartPoint { get => _startPoint; set => _startPoint = value; }

        public DrawingSketchPoint EndPoint { get => _endPoint; set => _endPoint = value; }

        public DrawingSketchLineStyle DrawingSketchLineStyle => _drawingSketchLineStyle;

        public DrawingMeasurementLabel LineMeasurementLabel => _lineMeasurementLabel;

        public SketchLine SketchLine => _sketchLine;

        public int LineIndex => _lineIndex;

        /// <summary>
        /// Reads and writes straight through to the wrapped SketchLine; GetSketchLine does not
        /// touch this value.
        /// </summary>
        public double Measurement
        {
            get => SketchLine.Measurement;
            set => SketchLine.Measurement = value;
        }

        /// <summary>
        /// Calculated on every read from the wrapped SketchLine's stored points with this line's
        /// converter, so it can differ from the drawing points until GetSketchLine has synced them.
        /// </summary>
        public double ProjectedLength => _sketchLine.GetProjectedLength(_coordinateConverter);
        public bool IsMeasured => SketchLine.IsMeasured;

        /// <summary>
        /// Description / Id of line
        /// </summary>
        public string Description { get => _description; set => _description = value; }

        /// <summary>
        /// True only when both end points were measured; the flags come from the points' stored
        /// SketchPoints when the points were built.
        /// </summary>
        public bool IsP2PLine => StartPoint.IsMeasured && EndPoint.IsMeasured;
        public Zalvalix.Core.DistoMath.EPolygonDirection PolygonDirection => _polygonDirection;

        #region Private Functions
        /// <summary>
        /// Example: if Id is "Aline2", the first call returns "Aline2_p0" and the second returns
        /// "Aline2_p1".
        /// </summary>
        private string GetNextPointId() => $"{Id}_p{_pointIndex++}";
        private string GetNextLineId() => $"{Id}line{_lineIndex}";
        private string GetNextLineLabelId() => $"{Id}_linelabel{_lineIndex}";
        #endregion
    }
}
