/*
 * Writes a 2D sketch and its 3D counterpart into a DWG drawing through the Teigha core, placing 3D
 * lines, points, text, markers and a grid in model space, then a paper space layout. For Room3D
 * sketches it also builds the walls as solids: each polygon's wall footprint and room footprint
 * are extruded to room height and united, the rooms are subtracted from the walls, and the window
 * and door openings are then subtracted. Every 3D coordinate passes through ConvertSketch3DPoint,
 * which depends on _shiftZ being set at the start of Draw3DSketch, so Draw3DSketch must be the
 * entry point.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport.Common;
using Zalvalix.Service.CadExport.Exceptions;
using Zalvalix.Service.CadExport.Helpers;
using Zalvalix.Service.CadExport.TeighaLib;
using Zalvalix.Core.DistoMath;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.CadExport.DwgExport.DwgFactory
{
    internal class Dwg3DFactory : DwgFactoryBase
    {
        /// <summary>
        /// Lowest Z of the 3D sketch's bounding box; subtracting it lifts the model so its lowest
        /// point sits at Z = 0.
        /// </summary>
        private double _shiftZ;

        public Dwg3DFactory(ITeighaCore teighaCore, Sketch sketch,
            IBasicNumberLocalization numberLocalization, IBasicTextLocalization textLocalization, ITextMeter textMeter)
            : base(teighaCore, sketch, numberLocalization, textLocalization, textMeter)
        {
            // Labels are off, so AddPoint below never receives a number to print.
            ShowLabels = false;
        }

        /// <summary>
        /// The block reference scale in meters, before Localize converts it to the drawing unit.
        /// </summary>
        public const double BlockRef3DScaleFactorMeter = 1.0;

        public void Draw3DSketch(ExportHeaderInfo headerInfo, Sketch sketch, Sketch3D sketch3D)
        {
            // Must run before any Add call, because every 3D point conversion subtracts this
            // value; e.g. MinZ -0.5 moves a point at Z 2.0 to Z 2.5.
            _shiftZ = sketch3D.GetBoundingBox(false).MinZ;

            AddLayers(sketch);
            AddLines(sketch3D);
            AddPoints(sketch);
            AddText(sketch);
            AddMarkers(sketch);
            AddGrid(sketch3D);

            // The height check runs before AddWall, so a polygon with zero or negative height
            // throws before any wall solid is created.
            if (sketch.SketchType == SketchType.Room3D)
            {
                if (sketch.Polygons.Any(p => p.RoomHeight <= 0))
                {
                    throw new RoomHeightZeroException();
                }
                AddWall(sketch);
            }

            // Paper space is set up last, after all model space entities exist.
            PaperSpaceFactory.SetActiveVPort();
            PaperSpaceFactory.AddPaperSpace(headerInfo);
        }

        private void AddWall(Sketch sketch)
        {
            // The guard is needed because BuildWallSolid and BuildRoomSolid index Polygons[0]
            // directly.
            if (sketch.Polygons.Count > 0)
            {
                TeighaEntityObjectInfo entityObjectInfoWall = BuildWallSolid(sketch);
                TeighaEntityObjectInfo roomSolid = BuildRoomSolid(sketch);
                TeighaEntityObjectInfo openingSolid = BuildOpeningsSolid(sketch);
                // Subtracting the united room interiors from the united wall outlines leaves only
                // the wall shell.
                entityObjectInfoWall = TeighaCore.Subtract3DSolids(entityObjectInfoWall, roomSolid);
                // BuildOpeningsSolid returns null when no opening has both a width and a height,
                // so there is nothing to cut.
                if (openingSolid != null)
                {
                    TeighaCore.Subtract3DSolids(entityObjectInfoWall, openingSolid);
                }
            }
        }

        /// <summary>
        /// Unites one solid per opening over all polygons and lines; openings whose height or width
        /// is NaN are skipped.
        /// </summary>
        private TeighaEntityObjectInfo BuildOpeningsSolid(Sketch sketch)
        {
            TeighaEntityObjectInfo openingsSolid = null;
            foreach (var currentPolygon in sketch.Polygons)
            {
                foreach (var currentLine in currentPolygon.PolyLines)
                {
                    foreach (var currentOpening in currentLine.WallOpening)
                    {
                        if (!double.IsNaN(currentOpening.Height) && !double.IsNaN(currentOpening.Width))
                        {
                            if (openingsSolid == null)
                            {
                                openingsSolid = AddOpening(currentOpening, currentLine, currentPolygon);
                            }
                            openingsSolid = TeighaCore.Unite3DSolids(openingsSolid, AddOpening(currentOpening, currentLine, currentPolygon));
                        }
                    }
                }
            }
            return openingsSolid;
        }

        /// <summary>
        /// Unites the interior extrusions of every polygon; needs at least one polygon.
        /// </summary>
        private TeighaEntityObjectInfo BuildRoomSolid(Sketch sketch)
        {
            TeighaEntityObjectInfo sketchSolid = RoomSolid(sketch.Polygons[0]);
            for (int i = 1; i < sketch.Polygons.Count; i++)
            {
                sketchSolid = TeighaCore.Unite3DSolids(sketchSolid, RoomSolid(sketch.Polygons[i]));
            }
            return sketchSolid;
        }

        /// <summary>
        /// Unites the outer wall extrusions of every polygon; needs at least one polygon.
        /// </summary>
        private TeighaEntityObjectInfo BuildWallSolid(Sketch sketch)
        {
            TeighaEntityObjectInfo sketchSolid = WallSolid(sketch.Polygons[0]);
            for (int i = 1; i < sketch.Polygons.Count; i++)
            {
                sketchSolid = TeighaCore.Unite3DSolids(sketchSolid, WallSolid(sketch.Polygons[i]));
            }
            return sketchSolid;
        }

        /// <summary>
        /// Builds a box for one opening: a rectangle of the opening's width, offset across the wall
        /// thickness, set at the sill height and extruded by the opening height.
        /// </summary>
        protected TeighaEntityObjectInfo AddOpening(SketchWallOpening opening, SketchLine line, SketchPolygon polygon)
        {
            World2DPoint openingPositionPoint = opening.GetPosition(line, CoordinateConverter);
            var openingPosition = CoordinateConverter.Convert(openingPositionPoint);

            EPolygonDirection direction = polygon.GetPolygonDirection(CoordinateConverter);
            // The outwards angle depends on the polygon's winding, so the box is offset toward the
            // wall rather than into the room.
            double outwardsAngle = GetOutwardsAngle(line, direction);

            // The two ends lie half the width either side of the opening position; e.g. width 0.9
            // gives 0.45 each way.
            SketchPoint secondPoint = CadDrawingHelper.ShiftSketchPoint(openingPosition, opening.Width / 2, outwardsAngle);
            SketchPoint firstPoint = CadDrawingHelper.ShiftSketchPoint(openingPosition, -1 * opening.Width / 2,
                outwardsAngle);

            var firstPointShifted = CadDrawingHelper.GetPerpendicularOffsetPoint(firstPoint, line.WallThickness, outwardsAngle);
            var secondPointShifted = CadDrawingHelper.GetPerpendicularOffsetPoint(secondPoint, line.WallThickness, outwardsAngle);
            // A zero offset keeps the wall-face corners, which pair with the shifted corners to
            // span the wall thickness.
            var firstPointCoordinates = CadDrawingHelper.GetPerpendicularOffsetPoint(firstPoint, 0, outwardsAngle);
            var secondPointCoordinates = CadDrawingHelper.GetPerpendicularOffsetPoint(secondPoint, 0, outwardsAngle);
            // A NaN sill height means the opening starts on the floor.
            double distanceFromGround = double.IsNaN(opening.DistanceFromGround) ? 0 : opening.DistanceFromGround;
            // Corners in order shifted first, shifted second, face second, face first, with the
            // first point repeated to close the outline.
            List<Point3D> points =
                new List<Point3D> { ConvertSketch3DPoint(AddGroundClearance(firstPointShifted, distanceFromGround)),
                    ConvertSketch3DPoint(AddGroundClearance(secondPointShifted, distanceFromGround)),
                    ConvertSketch3DPoint(AddGroundClearance(secondPointCoordinates, distanceFromGround)),
                    ConvertSketch3DPoint(AddGroundClearance(firstPointCoordinates, distanceFromGround)),
                    ConvertSketch3DPoint(AddGroundClearance(firstPointShifted, distanceFromGround)), };
            return TeighaCore.Create3DSolid(points, opening.Height, DwgConstants.Wall.LayerName, TeighaColor.ByLayer);
        }

        /// <summary>
        /// Overwrites any Z the point had; only X and Y survive.
        /// </summary>
        private SketchPoint AddGroundClearance(SketchPoint sketchPoint, double distanceFromGround)
        {
            return new SketchPoint(sketchPoint.X, sketchPoint.Y, distanceFromGround);
        }

        /// <summary>
        /// Interior footprint from each line's start point, closed by repeating the first; First
        /// throws if the polygon has no lines.
        /// </summary>
        private TeighaEntityObjectInfo RoomSolid(SketchPolygon sketchPolygon)
        {
            List<Point3D> points = new List<Point3D>();
            foreach (var line in sketchPolygon.PolyLines)
            {
                points.Add(ConvertPoint(line.StartPoint));
            }
            points.Add(ConvertPoint(sketchPolygon.PolyLines.First().StartPoint));
            // ConvertPoint sets Z to 0, so the room is extruded upward from the floor by
            // RoomHeight.
            return TeighaCore.Create3DSolid(points, sketchPolygon.RoomHeight, DwgConstants.Wall.LayerName, TeighaColor.ByLayer);
        }

        private TeighaEntityObjectInfo WallSolid(SketchPolygon sketchPolygon)
        {
            // Wall vertices come from the combined outline, which includes the wall thickness, and
            // are turned into sketch points before conversion.
            CombinedWallPolygon sketchPolygonWall = new CombinedWallPolygon(sketchPolygon);
            List<Point3D> points = new List<Point3D>();
            foreach (var vertex in sketchPolygonWall.CombinedWallPolygonEdgeVertices)
            {
                points.Add(ConvertPoint(CoordinateConverter.Convert(vertex)));
            }
            points.Add(ConvertPoint(CoordinateConverter.Convert(sketchPolygonWall.CombinedWallPolygonEdgeVertices.First())));
            return TeighaCore.Create3DSolid(points, sketchPolygon.RoomHeight, DwgConstants.Wall.LayerName, TeighaColor.ByLayer);
        }

        /// <summary>
        /// With a factor of 1.0 the result is only the meter-to-drawing-unit conversion that
        /// Localize applies.
        /// </summary>
        public override double BlockRefScaleFactor => Localize(BlockRef3DScaleFactorMeter);

        private void AddLines(Sketch3D sketch3D)
        {
            foreach (var polygon in sketch3D.Polygons)
            {
                foreach (var line in polygon.PolyLines)
                {
                    DrawLine(line);
                }
            }
        }

        private void AddGrid(Sketch3D sketch3D)
        {
            foreach (var gridLine in sketch3D.Grid)
            {
                // Grid lines go on layer "0" instead of a sketch layer.
                DrawLine(gridLine, "0");
            }
        }

        protected override void DrawLine(SketchLine line, string layerName)
        {
            Point3D start = ConvertSketch3DPoint(line.StartPoint);
            Point3D end = ConvertSketch3DPoint(line.EndPoint);
            // Lines are always drawn black, whatever colour the sketch line has.
            TeighaColor lineColor = DwgColorConverter.ConvertColor(SketchElementColor.Black);
            TeighaCore.AddLine(start, end, layerName, lineColor, TeighaLineWeight.ByLayer);
        }

        protected override void DrawPoint(SketchPoint sketchPoint, string layerName)
        {
            DrawPoint(sketchPoint, layerName, TeighaColor.ByLayer);
        }

        /// <summary>
        /// The point number is ignored; only the marker is drawn.
        /// </summary>
        protected override void AddPoint(SketchPoint sketchPoint, int pointNumber)
        {
            DrawPoint(sketchPoint);
        }

        /// <summary>
        /// Rotates the 2D offset by angle within the XZ plane; e.g. angle 0 adds xOffset to X and
        /// zOffset to Z, while angle π/2 subtracts zOffset from X and adds xOffset to Z.
        /// </summary>
        protected override Point3D CalcTextAlignmentPoint(Point3D point, double angle, double xOffset,
            double zOffset)
        {
            double shiftOnX = -zOffset * System.Math.Sin(angle) + xOffset * System.Math.Cos(angle);
            double shiftOnZ = zOffset * System.Math.Cos(angle) + xOffset * System.Math.Sin(angle);

            // Y is untouched because the text lies in the XZ plane.
            return new Point3D(point.X + shiftOnX, point.Y, point.Z + shiftOnZ);
        }

        protected override void PrintText(string layerName, Point3D alignmentPoint,
            double pointedAngle, string filteredText)
        {
            // Text is placed in the XZ plane so that it stands upright in the 3D view.
            TeighaCore.AddText(alignmentPoint, pointedAngle, filteredText, layerName, TextSize, TeighaPlane.XZplane);
        }

        protected override void NewLine(Point3D alignmentPoint)
        {
            // Z plays the role of the vertical text axis, so each new line moves down in Z.
            alignmentPoint.Z -= NewLineShift;
        }

        protected override void AddBlockRef(Point3D position, string blockName)
        {
            // Block references also lie in the XZ plane, with rotation 0.
            TeighaCore.AddBlockRef(position, 0, BlockRefScaleFactor,
               blockName, TeighaPlane.XZplane);
        }

        protected override Point3D ConvertPoint(SketchPoint point)
        {
            // Flattens a 2D sketch point onto Z = 0 after removing the drawing offset.
            return Localize(new Point3D(point.X - OffsetX, point.Y - OffsetY, 0));
        }

        protected Point3D ConvertSketch3DPoint(SketchPoint point)
        {
            // Keeps the point's height, shifted by _shiftZ so the lowest point of the model lies
            // at Z = 0.
            return Localize(new Point3D(point.X - OffsetX, point.Y - OffsetY, point.Z - _shiftZ));
        }
    }
}
