/*
 * Computes the lengths, areas, volume and winding direction of a sketch polygon for room
 * measurement. Plan-based results project each polyline through the injected coordinate converter.
 * They return NaN when the sketch is unscaled, the polygon is null, a required closure is missing,
 * or the room height is NaN or not positive. The composite results build on each other: wall area
 * uses overall length, net wall area subtracts opening area from it, and volume multiplies floor
 * area by height. The photo and point-to-point variants check only closure and use stored
 * measurements or raw 3D coordinates instead of the converter.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using System;
using System.Linq;

namespace Zalvalix.Service.SketchAndDoc
{
    /// <summary>
    /// Turns a sketch polygon into room measurements; every value that cannot be worked out comes
    /// back as NaN, and direction comes back as Unknown.
    /// </summary>
    public class SketchPolygonCalculator : IPolygonCalculator
    {

        /// <summary>
        /// Maps sketch points to world coordinates; it is used both for projected line lengths and
        /// for floor-area vertices.
        /// </summary>
        private readonly ICoordinateConverter _coordinateConverter;
        /// <summary>
        /// When false, every method gated by IsValid returns NaN, whatever the polygon holds.
        /// </summary>
        private readonly bool _isSketchScaled;

        public SketchPolygonCalculator(ICoordinateConverter coordinateConverter, bool isSketchScaled)
        {
            this._coordinateConverter = coordinateConverter;
            this._isSketchScaled = isSketchScaled;
        }
        /// <summary>
        /// Closure is not required, so an open outline yields its path length, while a closed one
        /// gives the same sum as GetCircumference.
        /// </summary>
        public double GetOverallLength(SketchPolygon polygon)
        {

            if (!IsValid(polygon))
            {
                return Double.NaN;
            }

            var distance = 0.0d;
            foreach (var line in polygon.PolyLines)
            {
                distance += line.GetProjectedLength(this._coordinateConverter);
            }
            return distance;
        }

        public double GetCircumference(SketchPolygon polygon)
        {
            if (!IsValidAndClosed(polygon))
            {
                return Double.NaN;
            }

            var circumference = 0.0d;
            foreach (var line in polygon.PolyLines)
                circumference += line.GetProjectedLength(this._coordinateConverter);

            return circumference;
        }

        /// <summary>
        /// Sums each line's stored Measurement without projecting through the converter, so the
        /// scale flag plays no part here.
        /// </summary>
        public double GetCircumferenceForSketchOnPhoto(SketchPolygon polygon)
        {
            if (!polygon.IsClosed)
            {
                return Double.NaN;
            }
            double circumference = 0.0;
            foreach (var line in polygon.PolyLines)
            {
                circumference += line.Measurement;
            }
            return circumference;
        }

        /// <summary>
        /// Open outlines are allowed here, unlike in floor area; for example, an overall length of
        /// 12 and a height of 2.5 give 30.
        /// </summary>
        public double GetWallArea(SketchPolygon polygon)
        {
            if (!Is3DValid(polygon))
            {
                return Double.NaN;
            }

            var length = this.GetOverallLength(polygon);
            return length * polygon.RoomHeight;
        }

        public double GetFloorArea(SketchPolygon polygon)
        {
            if (!IsValidAndClosed(polygon))
            {
                return Double.NaN;
            }

            // Math.Abs keeps the area non-negative whatever sign PolygonArea returns for the
            // vertex order.
            return Math.Abs(CPolygon2D.PolygonArea(this.GetVertices(polygon)));
        }

        public double GetOpeningArea(SketchPolygon polygon)
        {
            if (!Is3DValid(polygon))
            {
                return double.NaN;
            }

            var openingArea = 0.0d;
            foreach (var line in polygon.PolyLines)
            {
                openingArea += line.GetOpeningArea();
            }
            return openingArea;
        }

        /// <summary>
        /// The callees repeat the validity check; for example, a wall area of 30 minus openings of
        /// 3.5 gives 26.5, and no clamping is applied to the difference.
        /// </summary>
        public double GetNetWallArea(SketchPolygon polygon)
        {
            if (!Is3DValid(polygon))
            {
                return double.NaN;
            }

            var wallArea = this.GetWallArea(polygon);
            var openingArea = this.GetOpeningArea(polygon);
            return wallArea - openingArea;
        }

        /// <summary>
        /// For example, a floor area of 20 and a height of 2.5 give 50.
        /// </summary>
        public double GetVolume(SketchPolygon polygon)
        {
            if (!Is3DValidAndClosed(polygon))
            {
                return Double.NaN;
            }

            var sketchArea = this.GetFloorArea(polygon);
            return sketchArea * polygon.RoomHeight;
        }

        /// <summary>
        /// Only closure is checked before the vertices are built through the converter.
        /// </summary>
        public EPolygonDirection GetDirection(SketchPolygon polygon)
        {
            if (!polygon.IsClosed)
            {
                return EPolygonDirection.Unknown;
            }
            return CPolygon2D.GetPointsDirection(this.GetVertices(polygon));
        }

        /// <summary>
        /// One vertex per polyline, taken from its start point, in polyline order.
        /// </summary>
        private Point2D[] GetVertices(SketchPolygon polygon)
        {
            Point2D[] vertices = new Point2D[polygon.PolyLines.Count];
            for (var i = 0; i < polygon.PolyLines.Count; i++)
            {
                SketchPoint point = polygon.PolyLines[i].StartPoint;
                vertices[i] = Convert(point);
            }

            return vertices;
        }
        private Point2D Convert(SketchPoint sketchPoint)
        {
            World2DPoint world2DPoint = this._coordinateConverter.Convert(sketchPoint);
            return new Point2D(world2DPoint.X, world2DPoint.Y);
        }
        private bool IsLengthValid(double length)
        {
            // NaN, zero and negative values all fail.
            return !(Double.IsNaN(length)) && length > 0;
        }
        private bool IsValid(SketchPolygon polygon)
        {
            return this._isSketchScaled && polygon != null;
        }
        private bool Is3DValid(SketchPolygon polygon)
        {
            return this.IsValid(polygon) && this.IsLengthValid(polygon.RoomHeight);
        }
        private bool IsValidAndClosed(SketchPolygon polygon)
        {
            return this.IsValid(polygon) && polygon.IsClosed;
        }
        private bool Is3DValidAndClosed(SketchPolygon polygon)
        {
            return this.Is3DValid(polygon) && polygon.IsClosed;
        }

        public double GetP2P3DCircumference(SketchPolygon polygon)
        {
            if (!polygon.IsClosed)
            {
                return double.NaN;
            }

            var circumference = 0.0d;
            foreach (var line in polygon.PolyLines)
            {
                World3DPoint point1 = new World3DPoint(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z);
                World3DPoint point2 = new World3DPoint(line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z);

                circumference += point1.GetDistance(point2);
            }

            return circumference;
        }
        
        public double GetP2P3DArea(SketchPolygon polygon)
        {
            if (!polygon.IsClosed)
            {
                return double.NaN;
            }

            // The start points become IPoint3D corners in polyline order for the slope-area
            // calculation.
            var list = polygon.PolyLines.Select(line=>new World3DPoint(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z) as IPoint3D).ToList();

            return OutlineHelper.GetSlopeArea(list);
        }
    }
}
