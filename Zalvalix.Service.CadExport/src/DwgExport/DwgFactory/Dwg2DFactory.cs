/*
 * Draws a 2D plan of a sketch into the Teigha drawing. It draws wall outlines for room sketches,
 * each polygon's lines with numbered points and line labels, and area and circumference for closed
 * polygons. Doors, windows and wall openings become line and arc symbols with their height texts.
 * Draw2DSketch fixes the drawing order and finishes with the paper space. Lengths given in meters
 * go through Localize, and points drawn here pass through ConvertPoint, which applies the
 * coordinate converter and the OffsetX/OffsetY shift; the point counter PointIndex is shared with
 * the base class.
 */
using System.ComponentModel;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport.Common;
using Zalvalix.Service.CadExport.Helpers;
using Zalvalix.Service.CadExport.TeighaLib;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.CadExport.DwgExport.DwgFactory
{
    /// <summary>
    /// A 2D Drawing Factory
    /// </summary>
    internal class Dwg2DFactory : DwgFactoryBase
    {
        /// <summary>
        /// Creates the polygon calculator used for the area and circumference of each closed
        /// polygon.
        /// </summary>
        private readonly ICalculatorFactory _calculatorFactory;

        public Dwg2DFactory(ITeighaCore teighaCore, Sketch sketch, IBasicNumberLocalization numberLocalization, IBasicTextLocalization textLocalization, ITextMeter textMeter, ICalculatorFactory calculatorFactory) : base(teighaCore, sketch, numberLocalization, textLocalization, textMeter)
        {
            _calculatorFactory = calculatorFactory;
            ShowLabels = true;
        }

        /// <summary>
        /// Room sketches get the combined wall outline first; other sketch types skip it. The
        /// active viewport is set before the paper space layout is added from headerInfo.
        /// </summary>
        public void Draw2DSketch(Sketch sketch, ExportHeaderInfo headerInfo)
        {
            AddLayers(sketch);
            if (sketch.SketchType == SketchType.Room)
            {
                AddWall(sketch);
            }
            AddPolygons(sketch);
            AddOpenings(sketch);
            AddPoints(sketch);
            AddMarkers(sketch);
            AddText(sketch);
            PaperSpaceFactory.SetActiveVPort();
            PaperSpaceFactory.AddPaperSpace(headerInfo);
        }

        protected void AddPolygons(Sketch sketch)
        {
            // wallIndex numbers lines across all polygons, not per polygon, while PointIndex
            // continues from its current value. Example: a closed triangle and then an open
            // two-line polyline, starting at PointIndex 0, give line indices 0 to 4, points 0 to 2
            // for the triangle starts, 3 and 4 for the polyline starts and 5 for its end point.
            var wallIndex = 0;
            foreach (var polygon in sketch.Polygons)
            {
                var direction = polygon.GetPolygonDirection(CoordinateConverter);
                foreach (var line in polygon.PolyLines)
                {
                    AddWall(line, wallIndex, PointIndex, direction, polygon.RoomHeight);
                    PointIndex++;
                    wallIndex++;
                }
                //Add end-point if a polygon is not closed
                if (!polygon.IsClosed && polygon.PolyLines.Count > 0)
                {
                    AddPoint(polygon.PolyLines.Last().EndPoint, PointIndex);
                    PointIndex++;
                }

                // Closed polygons get no extra end point but do get area and circumference text;
                // the measured-line flag decides whether the calculator treats the sketch as
                // scaled.
                if (polygon.IsClosed)
                {
                    AddAreaInfo(polygon, sketch.HasAnyMeasuredLine);
                }
            }
        }

        /// <summary>
        /// Draws the outline of the walls around the rooms (their combined wall polygons) as a
        /// closed loop of lines on the wall layer.
        /// </summary>
        private void AddWall(Sketch sketch)
        {
            var combinedWallPolygonContainer = new CombinedWallPolygonContainer(sketch.Polygons);
            foreach (var combinedWallPolygon in combinedWallPolygonContainer.CombinedWallPolygons)
            {
                var vertices = combinedWallPolygon.CombinedWallPolygonEdgeVertices;
                if (vertices == null) continue;
                // The modulo closes the loop: with four vertices the edges are 0-1, 1-2, 2-3 and
                // 3-0. A null vertex list skips that polygon; a single vertex draws a zero-length
                // line.
                for (var i = 0; i < vertices.Count; i++)
                {
                    var start = ConvertPoint(CoordinateConverter.Convert(vertices[i]));
                    var end = ConvertPoint(CoordinateConverter.Convert(vertices[(i + 1) % vertices.Count]));
                    TeighaCore.AddLine(start, end, DwgConstants.Wall.LayerName, TeighaColor.ByLayer, TeighaLineWeight.ByLayer);
                }
            }
        }

        /// <summary>
        /// Draws, in this order, the numbered start point, the line's label placed using the
        /// polygon direction, and then the line itself.
        /// </summary>
        protected void AddWall(SketchLine line, int lineIndex, int pointIndex, EPolygonDirection direction, double roomHeight)
        {
            AddPoint(line.StartPoint, pointIndex);
            AddLineText(line, lineIndex, direction);
            DrawLine(line);
        }

        /// <summary>
        /// Adds the area and the circumference as a text to the middle of the polygon
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="isSketchScaled"></param>
        private void AddAreaInfo(SketchPolygon polygon, bool isSketchScaled)
        {

            var polygonCalculator = _calculatorFactory.CreatePolygonCreator(CoordinateConverter, isSketchScaled);

            var circumference = polygonCalculator.GetCircumference(polygon);
            var area = polygonCalculator.GetFloorArea(polygon);

            // Both texts share the polygon's middle point: the area sits TextRiseLine above it and
            // the circumference TextSize below, each on its own layer.
            var textOffsetPoint = CadDrawingHelper.GetPolygonMiddlePoint(polygon);
            AddText(textOffsetPoint, 0, 0, TextRiseLine, NumberLocalization.GetText(area, MeasureType.Area), DwgConstants.Area.LayerName);
            AddText(textOffsetPoint, 0, 0, -TextSize, NumberLocalization.GetText(circumference, MeasureType.Length), DwgConstants.Circumference.LayerName);
        }

        protected override void AddPoint(SketchPoint sketchPoint, int pointNumber)
        {
            AddPointText(sketchPoint, pointNumber);
            DrawPoint(sketchPoint);
        }

        protected override void DrawPoint(SketchPoint sketchPoint, string layerName)
        {
            // Each point keeps the colour of its own style instead of the layer colour.
            var color = ColorConverter.GetElementColor(sketchPoint.PointStyle.PointColor)
                .ConvertColor();
            DrawPoint(sketchPoint, layerName, color);
        }

        protected override void DrawLine(SketchLine line, string layerName)
        {
            var start = ConvertPoint(line.StartPoint);
            var end = ConvertPoint(line.EndPoint);
            // Lines take the colour of their style, but the line weight follows the layer.
            var lineColor = ColorConverter.GetElementColor(line.LineStyle.LineColor).ConvertColor();
            TeighaCore.AddLine(start, end, layerName, lineColor, TeighaLineWeight.ByLayer);
        }

        protected override void PrintText(string layerName, Point3D alignmentPoint, double pointedAngle, string filteredText)
        {
            TeighaCore.AddText(alignmentPoint, pointedAngle, filteredText, layerName, TextSize);
        }

        protected override void NewLine(Point3D alignmentPoint)
        {
            alignmentPoint.Y -= NewLineShift;
        }

        /// <summary>
        /// Blocks are inserted unrotated, scaled by BlockRefScaleFactor.
        /// </summary>
        protected override void AddBlockRef(Point3D position, string blockName)
        {
            TeighaCore.AddBlockRef(position, 0, BlockRefScaleFactor, blockName);
        }


        /// <summary>
        /// Draws all openings(doors, windows and wall-openings) of a sketch
        /// </summary>
        /// <param name="sketch"></param>
        protected void AddOpenings(Sketch sketch)
        {
            // Openings are drawn in a separate pass after all polygon lines. It reuses the polygon
            // direction to find each wall's outwards angle.
            foreach (var polygon in sketch.Polygons)
            {
                var direction = polygon.GetPolygonDirection(CoordinateConverter);
                foreach (var line in polygon.PolyLines)
                {
                    AddOpenings(line, direction);
                }
            }
        }

        /// <summary>
        /// Adds a opening of a line depending on the opening type
        /// </summary>
        /// <param name="line"></param>
        /// <param name="direction"></param>
        private void AddOpenings(SketchLine line, EPolygonDirection direction)
        {
            foreach (var opening in line.WallOpening)
            {
                var openingWidth = opening.DrawingWidth;

                var openingPosition = opening.GetPosition(line, CoordinateConverter);
                var middlePoint = CoordinateConverter.Convert(openingPosition);
                var outwardsAngle = GetOutwardsAngle(line, direction);
                // The text offset is computed in meters and localized only once, below. For a door
                // it is sign × (width/4 + TextRiseLineMeter), so a 0.8 m outward-opening door gets
                // +(0.2 + TextRiseLineMeter) and an inward one the negative. Windows use
                // WindowDepth in place of width/4, and plain wall openings always get a positive
                // offset.
                double textRiseLine;
                switch (opening.WallOpeningType)
                {
                    case WallOpeningType.Door:
                        AddDoor(opening, middlePoint, outwardsAngle, openingWidth, line);
                        textRiseLine = GetOutwardsSign(opening.DoorDirectionType) * (openingWidth / 4 + TextRiseLineMeter);
                        break;
                    case WallOpeningType.Window:
                        AddWindow(opening, middlePoint, outwardsAngle, openingWidth, line);
                        textRiseLine = GetOutwardsSign(opening.DoorDirectionType) * (WindowDepth + TextRiseLineMeter);
                        break;
                    case WallOpeningType.WallOpening:
                        AddWallOpening(middlePoint, outwardsAngle, openingWidth, line);
                        textRiseLine = (WallOpeningDepth + TextRiseLineMeter);
                        break;
                    default:
                        // An unknown opening type stops the whole export with this exception.
                        throw new InvalidEnumArgumentException($"WallOpeningType {opening.WallOpeningType} does not exist!");
                }
                AddWallOpeningText(middlePoint, opening, outwardsAngle, base.Localize(textRiseLine));
            }
        }

        /// <summary>
        /// Adds the opening height and the distance from ground to the point with an outwards angle and an offset
        /// </summary>
        /// <param name="sketchPoint"></param>
        /// <param name="opening"></param>
        /// <param name="outwardsAngle"></param>
        /// <param name="textRise"></param>
        private void AddWallOpeningText(SketchPoint sketchPoint, SketchWallOpening opening, double outwardsAngle, double textRise)
        {
            var textAngle = CadDrawingHelper.GetTextAngle(outwardsAngle);
            // When the text angle stays within 0.05 rad of the outwards angle the rise is negated,
            // otherwise it is kept, so the offset is taken relative to the way the text is turned.
            var heightRise = (System.Math.Abs(textAngle - outwardsAngle) < 0.05) ? -textRise : textRise;
            if (!double.IsNaN(opening.Height))
            {
                var text = string.Format("Height: {0}",
                    NumberLocalization.GetText(opening.Height, MeasureType.Length));
                AddText(sketchPoint, textAngle, 0, heightRise, text, DwgConstants.OpeningHeight.LayerName);
                // The next text moves 1.5 text heights further in the same direction: a rise of
                // -0.3 becomes -0.3 - 1.5·TextSize. With a NaN height nothing is drawn and the
                // ground text takes the first slot.
                heightRise += heightRise >= 0 ? TextSize * 1.5 : -TextSize * 1.5;
            }

            // Doors never get a distance-from-ground text.
            if (!double.IsNaN(opening.DistanceFromGround) && opening.WallOpeningType != WallOpeningType.Door)
            {
                var wallGroundText = string.Format("Height from ground: {0}",
                NumberLocalization.GetText(opening.DistanceFromGround, MeasureType.Length));
                AddText(sketchPoint, textAngle, 0, heightRise, wallGroundText, DwgConstants.OpeningDistanceFromGround.LayerName);
            }
        }

        /// <summary>
        /// Draws the door on the Middlepoint of a wall with an outwards angle
        /// </summary>
        /// <param name="opening"></param>
        /// <param name="middlePoint"></param>
        /// <param name="outwardsAngle"></param>
        /// <param name="doorWidth"></param>
        /// <param name="line"></param>
        protected void AddDoor(SketchWallOpening opening, SketchPoint middlePoint, double outwardsAngle, double doorWidth, SketchLine line)
        {
            // The start angle of the swing arc is the type's base angle turned by the outwards
            // angle and normalized. The base angles are π/2 for InsideRight, 0 for InsideLeft,
            // -π/2 for OutsideRight and -π for OutsideLeft.
            var absAngle = Zalvalix.Service.CadExport.Helpers.ExportDrawingWallOpeningHelper.WallOpeningCaseToAngle(opening);
            absAngle = Angle.NormalRelative(absAngle + outwardsAngle);
            var doorOpeningSign = GetDoorOpeningSign(opening.DoorDirectionType);
            var doorOutwardsSign = GetOutwardsSign(opening.DoorDirectionType);
            // The hinge point is half the width from the middle, on the side chosen by
            // GetDoorOpeningSign. From it the door leaf runs a full width perpendicular, outwards
            // or inwards by GetOutwardsSign, and a quarter arc of the same radius marks the swing.
            var start = CadDrawingHelper.ShiftSketchPoint(middlePoint, doorOpeningSign * doorWidth / 2, outwardsAngle);
            var end = CadDrawingHelper.GetPerpendicularOffsetPoint(start, doorOutwardsSign * doorWidth, outwardsAngle);
            AddWallOpeningLine(start, end);
            AddDoorArc(start, doorWidth, absAngle);
        }

        /// <summary>
        /// Draw the window as aligned lines
        /// </summary>
        /// <param name="opening"></param>
        /// <param name="middlePoint"></param>
        /// <param name="outwardsAngle"></param>
        /// <param name="doorWidth"></param>
        /// <param name="line"></param>
        protected void AddWindow(SketchWallOpening opening, SketchPoint middlePoint, double outwardsAngle, double doorWidth, SketchLine line)
        {
            // Draws three sides of a rectangle WindowDepth deep on the outwards or inwards side;
            // the side lying on the wall line is left undrawn.
            var doorOutwardsSign = GetOutwardsSign(opening.DoorDirectionType);

            var openingPointEnd = CadDrawingHelper.ShiftSketchPoint(middlePoint, doorWidth / 2, outwardsAngle);
            var openingPointStart = CadDrawingHelper.ShiftSketchPoint(middlePoint, -1 * doorWidth / 2, outwardsAngle);

            var endTransformed = CadDrawingHelper.GetPerpendicularOffsetPoint(openingPointStart, doorOutwardsSign * WindowDepth, outwardsAngle);
            var startTransformed = CadDrawingHelper.GetPerpendicularOffsetPoint(openingPointEnd, doorOutwardsSign * WindowDepth, outwardsAngle);

            AddWallOpeningLine(openingPointStart, endTransformed);
            AddWallOpeningLine(endTransformed, startTransformed);
            AddWallOpeningLine(startTransformed, openingPointEnd);
        }

        /// <summary>
        /// Draw a simple rectangle with an offset, depending on the given angle (normally the outwards-angle)
        /// </summary>
        /// <param name="middlePoint"></param>
        /// <param name="outwardsAngle"></param>
        /// <param name="doorWidth"></param>
        /// <param name="line"></param>
        protected void AddWallOpening(SketchPoint middlePoint, double outwardsAngle, double doorWidth, SketchLine line)
        {
            // Unlike the window, this rectangle extends WallOpeningDepth to both sides of the wall
            // line, so it is 2 × WallOpeningDepth deep and closed on all four sides.
            var openingPointEnd = CadDrawingHelper.ShiftSketchPoint(middlePoint, doorWidth / 2, outwardsAngle);
            var openingPointStart = CadDrawingHelper.ShiftSketchPoint(middlePoint, -1 * doorWidth / 2, outwardsAngle);

            var startUp = CadDrawingHelper.GetPerpendicularOffsetPoint(openingPointStart, WallOpeningDepth, outwardsAngle);
            var endUp = CadDrawingHelper.GetPerpendicularOffsetPoint(openingPointEnd, WallOpeningDepth, outwardsAngle);

            var startDown = CadDrawingHelper.GetPerpendicularOffsetPoint(openingPointStart, -1 * WallOpeningDepth, outwardsAngle);
            var endDown = CadDrawingHelper.GetPerpendicularOffsetPoint(openingPointEnd, -1 * WallOpeningDepth, outwardsAngle);

            AddWallOpeningLine(startUp, endUp);
            AddWallOpeningLine(endUp, endDown);
            AddWallOpeningLine(endDown, startDown);
            AddWallOpeningLine(startDown, startUp);
        }

        private void AddDoorArc(SketchPoint origin, double radiusMeter, double startAngle)
        {
            // The arc spans a quarter turn from startAngle, and its radius is the door width
            // converted from meters.
            var endAngle = startAngle + System.Math.PI / 2;
            var center = ConvertPoint(origin);
            var radius = base.Localize(radiusMeter);
            TeighaCore.AddArc(center, radius, startAngle, endAngle, DwgConstants.Opening.LayerName);
        }

        private void AddWallOpeningLine(SketchPoint startPoint, SketchPoint endPoint)
        {
            var start = ConvertPoint(startPoint);
            var end = ConvertPoint(endPoint);
            // Opening symbols take the layer's colour and weight.
            TeighaCore.AddLine(start, end, DwgConstants.Opening.LayerName, TeighaColor.ByLayer, TeighaLineWeight.ByLayer);
        }

        private double GetOutwardsSign(DoorOpeningDirectionType type)
        {
            // The two outside types give +1; InsideRight, InsideLeft and any other value give -1.
            return (type == DoorOpeningDirectionType.OutsideRight || type == DoorOpeningDirectionType.OutsideLeft) ? 1 : -1;
        }

        private double GetDoorOpeningSign(DoorOpeningDirectionType type)
        {
            // Gives -1 for InsideLeft and OutsideRight and +1 for every other type, choosing which
            // end of the opening holds the hinge.
            return (type == DoorOpeningDirectionType.InsideLeft || type == DoorOpeningDirectionType.OutsideRight) ? -1 : 1;
        }

        protected override Point3D ConvertPoint(SketchPoint point)
        {
            // Subtracts OffsetX/OffsetY from the converted coordinates before Localize is applied;
            // Z is always 0 in the 2D plan.
            var point2D = CoordinateConverter.Convert(point);
            return Localize(new Point3D(point2D.X - OffsetX, point2D.Y - OffsetY, 0));
        }
    }
}
