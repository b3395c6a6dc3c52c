using Zalvalix.DataModel.ApplicationManagement;
using Telrenex.Api.Service;
using System;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Represents a polygon area. Contains the points that are to be displayed
    /// </summary>
    public class DrawingPolygonArea3D : DrawingElement
    {
        private readonly int _areaIndex;
        private readonly DrawingSketchPolygon3D _drawingPolygon;
        private readonly SketchPolygonCalculator _polygonCalculator;

        /// <summary>
        ///     Creates an instance of DrawingPolygonArea3D with a given area index, polygon calculator and a drawing polygon
        /// </summary>
        /// <param name="areaIndex">Area index</param>
        /// <param name="polygonCalculator">Polygon calculator</param>
        /// <param name="drawingPolygon">Polygon in 3D</param>
        public DrawingPolygonArea3D(int areaIndex, DrawingSketchPolygon3D drawingPolygon, SketchPolygonCalculator polygonCalculator)
        {
            // Only a closed polygon bounds an area; an open one throws before any field is set.
            if (!drawingPolygon.Polygon.IsClosed)
            {
                throw new ArgumentException("The provided polygon is not closed");
            }

            // The id is "<polygon id>_area<index>"; the caller must give distinct indexes to keep
            // ids unique.
            _areaIndex = areaIndex;
            _polygonCalculator = polygonCalculator;
            _drawingPolygon = drawingPolygon;
            Id = GetPolygonAreaId();
        }

        /// <summary>
        /// Computed on every read from the current polygon, never cached.
        /// </summary>
        public double PolygonArea
        {
            get { return _polygonCalculator.GetP2P3DArea(_drawingPolygon.Polygon); }
        }

        public double PolygonCircumference
        {
            get { return _polygonCalculator.GetCircumference(_drawingPolygon.Polygon); }
        }

        public DrawingSketchPolygon3D DrawingPolygon3D
        {
            get { return _drawingPolygon; }
        }

        private string GetPolygonAreaId()
        {
            return $"{_drawingPolygon.Id}_area{_areaIndex}";
        }
    }
}
