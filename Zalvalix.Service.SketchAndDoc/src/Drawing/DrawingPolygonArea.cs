using Zalvalix.DataModel.ApplicationManagement;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Represents a polygon area. Contains the points that are to be displayed
    /// </summary>
    public class DrawingPolygonArea : DrawingElement
    {
        private readonly int _areaIndex;
        private readonly DrawingSketchPolygon _polygon;
        private readonly SketchPolygonCalculator _polygonCalculator;

        /// <summary>
        ///     Creates an instance of DrawingPolygonArea with the specified id and polygon
        /// </summary>
        /// <param name="polygon">Sketch polygon</param>
        /// <param name="polygonCalculator">Calculator for polygons</param>
        public DrawingPolygonArea(DrawingSketchPolygon polygon, SketchPolygonCalculator polygonCalculator)
        {
            _polygon = polygon;
            _polygonCalculator = polygonCalculator;
            // Index is the count of areas already nested in the polygon, 0 when there are none, so
            // a second area on polygon "p" gets "p_area1". It is read at construction only.
            _areaIndex = polygon.NestedElements?.GetElements<DrawingPolygonArea>().Count ?? 0;
            Id = GetPolygonAreaId(polygon.Id);
        }

        /// <summary>
        ///     Gets the polygon
        /// </summary>
        public DrawingSketchPolygon Polygon
        {
            get { return _polygon; }
        }

        /// <summary>
        /// Area and circumferences are worked out on each read, so they follow later edits to the
        /// polygon.
        /// </summary>
        public double PolygonArea
        {
            get { return _polygonCalculator.GetFloorArea(_polygon.SketchPolygon); }
        }

        public double PolygonCircumference
        {
            get { return _polygonCalculator.GetCircumference(_polygon.SketchPolygon); }
        }

        public double PolygonCircumferenceForSketchOnPhoto
        {
            get { return _polygonCalculator.GetCircumferenceForSketchOnPhoto(_polygon.SketchPolygon); }
        }

        private string GetPolygonAreaId(string polygonId)
        {
            return $"{polygonId}_area{_areaIndex}";
        }
    }
}
