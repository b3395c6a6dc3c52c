/*
 * Wraps a SketchLine as a drawing element with start and end DrawingSketchPoint3D objects, built
 * in one of two ways. The category constructor builds the Id from the category and line index and
 * creates no measurement label. The polygon constructor builds the Id from the polygon and line
 * index, creates a measurement label whose id extends that Id, and passes the Id to both points.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Helper;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
	/// <seealso cref="Telrenex.Api.Service.DrawingElement" />
	public class DrawingSketchLine3D : DrawingElement
	{
		private readonly int _polygonIndex;
		private readonly int _lineIndex;
		private readonly SketchLine _sketchLine;
		private readonly DrawingSketchPoint3D _startPoint;
		private readonly DrawingSketchPoint3D _endPoint;
		private readonly DrawingLineMeasurementLabel3D _lineMeasurementLabel3D;

		public DrawingSketchLine3D(SketchLine sketchLine, string category, int lineIndex)
		{
			_sketchLine = sketchLine;
			// The fourth argument marks the end: 0 for the start point, 1 for the end point.
			_startPoint = new DrawingSketchPoint3D(sketchLine.StartPoint, category, lineIndex, 0);
			_endPoint = new DrawingSketchPoint3D(sketchLine.EndPoint, category, lineIndex, 1);
			// For example, category "a" and lineIndex 3 give "a_3". _polygonIndex and _lineIndex
			// stay 0 here, and _lineMeasurementLabel3D stays null.
			this.Id = $"{category}_{lineIndex}";
		}

		public DrawingSketchLine3D(SketchLine sketchLine, int polygonIndex, int lineIndex)
		{
			_sketchLine = sketchLine;
			_polygonIndex = polygonIndex;
			_lineIndex = lineIndex;
			this.Id = $"poly_{polygonIndex}_line_{lineIndex}";
			_lineMeasurementLabel3D =
				new DrawingLineMeasurementLabel3D(
					GetNextLineLabelId(lineIndex), this);
			_startPoint = new DrawingSketchPoint3D(sketchLine.StartPoint, 0, this.Id);
			_endPoint = new DrawingSketchPoint3D(sketchLine.EndPoint, 1, this.Id);
		}

		public SketchLine SketchLine => _sketchLine;
		public DrawingSketchPoint3D StartPoint => _startPoint;
		public DrawingSketchPoint3D EndPoint => _endPoint;
		/// <summary>
		/// Computed from the current point positions on every access rather than stored.
		/// </summary>
		public double ProjectedLength => _startPoint.Position.GetDistance(_endPoint.Position);
		public DrawingLineMeasurementLabel3D LineMeasurementLabel3D => _lineMeasurementLabel3D;
		public int PolygonIndex => _polygonIndex;
		public int LineIndex => _lineIndex;

		private string GetNextLineLabelId(int lineIndex)
		{
			return $"{Id}_linelabel{lineIndex}";
		}
	}
}
