/*
 * Abstract base for exporting a sketch to DWG. The constructor measures the sketch's 2D bounding
 * box, takes its center as OffsetX/OffsetY, and builds a DwgPaperSpaceFactory from that same box.
 * Derived classes decide how points, lines, text and block references are converted and printed.
 * This class decides which layers exist, numbers points through the shared PointIndex counter, and
 * works out where each label sits relative to its point or line midpoint. ShowLabels gates every
 * name, length, area, description and opening layer, so it must be set before AddLayers runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.DwgExport.Common;
using Zalvalix.Service.CadExport.Helpers;
using Zalvalix.Service.CadExport.TeighaLib;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.CadExport.DwgExport.DwgFactory
{
    public abstract class DwgFactoryBase : DimensionContainer
    {
        protected ITeighaCore TeighaCore;
        protected DwgPaperSpaceFactory PaperSpaceFactory;
        protected Box2D SketchBoundingBox;
        protected ICoordinateConverter CoordinateConverter;
        protected IBasicNumberLocalization NumberLocalization;
        protected IBasicTextLocalization TextLocalization;
        private readonly ITextMeter _textMeter;
        protected readonly double OffsetX;
        protected readonly double OffsetY;
        protected readonly double SeparatorLength;
        protected readonly bool IsSketchScaled;
        /// <summary>
        /// Next point number, starting at 1. It is shared across calls and never reset here, so a
        /// second AddPoints call continues the numbering instead of restarting it.
        /// </summary>
        protected int PointIndex = 1;

        protected DwgFactoryBase(ITeighaCore teighaCore, Sketch sketch, IBasicNumberLocalization numberLocalization,
            IBasicTextLocalization textLocalization, ITextMeter textMeter)
            : base(numberLocalization)
        {
            TeighaCore = teighaCore;
            CoordinateConverter = sketch.GetCoordinateConverter();
            NumberLocalization = numberLocalization;
            TextLocalization = textLocalization;
            // _textMeter must be assigned before the try block, because the SeparatorLength step
            // below measures text through it.
            _textMeter = textMeter;
            var hiddenHack = false;
            try
            {
                // A room with no selected face is switched to the left face for the bounding-box
                // and scale setup, then set back to Face.NotSet in finally, even if a step throws.
                if (sketch.SketchType == SketchType.Room && sketch.SelectedFace == Face.NotSet)
                { //open face for room to calculate left midpoint for measuring line settings
                    hiddenHack = true;
                    sketch.SelectedFace = Face.LeftSide;
                }

                // The readonly offsets and IsSketchScaled are assigned inside the try. That keeps
                // them all computed while the temporary face selection is active.
                SketchBoundingBox = sketch.GetBoundingBox2D(false);
                IsSketchScaled = sketch.HasAnyMeasuredLine;
                OffsetX = SketchBoundingBox.Center.X;
                OffsetY = SketchBoundingBox.Center.Y;
                // The width of the measured separator text is used as the gap between neighbouring
                // labels in AddPointText and AddLineText.
                SeparatorLength = GetTextWidth("____");
                // The paper space factory gets the same bounding box that was computed with the
                // temporary face, so its scaling matches the model offsets.
                PaperSpaceFactory = new DwgPaperSpaceFactory(teighaCore, SketchBoundingBox, numberLocalization, textLocalization);
            }
            finally
            {
                if (hiddenHack)
                { //roll back open face to default
                    sketch.SelectedFace = Face.NotSet;
                }
            }
        }

        /// <summary>
        /// Defaults to false, which suppresses the name, description, area and opening layers in
        /// AddLayers and CheckAndAddOpeningLayers.
        /// </summary>
        protected bool ShowLabels { get; set; }
        protected abstract void AddPoint(SketchPoint sketchPoint, int pointNumber);
        /// <summary>
        /// Hands each sketch point to the derived AddPoint together with the running PointIndex.
        /// With three points and PointIndex at 1, the points get 1, 2, 3 and PointIndex ends at 4.
        /// </summary>
        protected void AddPoints(Sketch sketch)
        {
            foreach (var sketchPoint in sketch.Points)
            {
                AddPoint(sketchPoint, PointIndex);
                PointIndex++;

            }
        }
        protected abstract void DrawPoint(SketchPoint sketchPoint, string layerName);
        protected void DrawPoint(SketchPoint sketchPoint)
        {
            DrawPoint(sketchPoint, DwgConstants.Point.LayerName);
        }
        /// <summary>
        /// Draws the point as two strokes, corner 0 to 2 and corner 1 to 3, of a PointCrossSize
        /// square around the converted position. Both strokes use the given color and the layer's
        /// line weight.
        /// </summary>
        protected void DrawPoint(SketchPoint sketchPoint, string layerName, TeighaColor color)
        {
            var points = CadDrawingHelper.Get3DRectangle(ConvertPoint(sketchPoint), PointCrossSize, PointCrossSize);
            TeighaCore.AddLine(points[0], points[2], layerName, color, TeighaLineWeight.ByLayer);
            TeighaCore.AddLine(points[1], points[3], layerName, color, TeighaLineWeight.ByLayer);
        }
        /// <summary>
        /// Creates only the layers the sketch will actually use. Label-related layers also require
        /// ShowLabels to be true.
        /// </summary>
        protected void AddLayers(Sketch sketch)
        {
            var hasPoint = sketch.Points.Count > 0;
            var hasLine = sketch.Polygons.Any(p => p.PolyLines.Count > 0);
            var hasRoomArea = sketch.Polygons.Any(s => !double.IsNaN(s.RoomHeight));
            var hasClosedPolygon = sketch.Polygons.Any(p => p.IsClosed);
            var hasLabel = sketch.Polygons.Any(p => p.PolyLines.Any(s => !string.IsNullOrEmpty(s.Description)));
            var hasDescription = sketch.Points.Any(p => !string.IsNullOrEmpty(p.PointStyle.Description)) ||
                                 sketch.Polygons.Any(p => p.PolyLines.Any(s => !string.IsNullOrEmpty(s.StartPoint.PointStyle.Description) || !string.IsNullOrEmpty(s.EndPoint.PointStyle.Description)));

            var showLineLabel = hasLabel && ShowLabels;
            var showDescription = hasDescription && ShowLabels;

            // The Point layer is also created when there are lines but no standalone points.
            if (hasPoint || hasLine)
            {
                AddLayer(DwgConstants.Point);
                if (ShowLabels)
                {
                    AddLayer(DwgConstants.PointName);
                }
                if (showDescription)
                {
                    AddLayer(DwgConstants.PointDescription);
                }
            }

            // The Wall layer depends only on the sketch type, not on its content.
            if (sketch.SketchType == SketchType.Wall)
            {
                AddLayer(DwgConstants.Wall);
            }

            if (hasLine)
            {
                AddLayer(DwgConstants.SketchLine);
                if (ShowLabels)
                {
                    AddLayer(DwgConstants.LineName);
                    AddLayer(DwgConstants.LineLenght);
                }
                if (hasClosedPolygon && ShowLabels)
                {
                    AddLayer(DwgConstants.Area);
                    AddLayer(DwgConstants.Circumference);
                }
                // A measured-line layer is needed when any line is measured or any polygon has a
                // room height that is not NaN.
                if (sketch.HasAnyMeasuredLine | hasRoomArea)
                {
                    AddLayer(DwgConstants.MeasuredLine);
                }

                if (showLineLabel)
                {
                    AddLayer(DwgConstants.LineDescription);
                }

                // Opening layers are only considered when lines exist, and the method itself also
                // returns early unless ShowLabels is set.
                CheckAndAddOpeningLayers(sketch);
            }

            if (sketch.Markers.Count > 0)
            {
                AddLayer(DwgConstants.Marker);
                // MarkerDescription is created only when at least one marker has a non-empty
                // description.
                if (sketch.Markers.Any(p => !string.IsNullOrEmpty(p.Description)))
                {
                    AddLayer(DwgConstants.MarkerDescription);
                }
            }

            if (sketch.Labels.Count > 0)
            {
                AddLayer(DwgConstants.Text);
            }
        }
        /// <summary>
        /// Adds the Opening layer when any line has at least one wall opening. The height and
        /// ground-distance layers follow only if some opening has that value set to something other
        /// than NaN.
        /// </summary>
        private void CheckAndAddOpeningLayers(Sketch sketch)
        {
            if (!ShowLabels)
            {
                return;
            }

            var hasOpeningDescription = sketch.Polygons.Any(p => p.PolyLines.Any(l => l.WallOpening.Count > 0));
            var hasOpeningHeight = sketch.Polygons.Any(p => p.PolyLines.Any(l => l.WallOpening.Any(o => !double.IsNaN(o.Height))));
            var hasOpeningDistanceFromGround = sketch.Polygons.Any(p => p.PolyLines.Any(l => l.WallOpening.Any(o => !double.IsNaN(o.DistanceFromGround))));
            if (hasOpeningDescription)
            {
                AddLayer(DwgConstants.Opening);
                if (hasOpeningHeight)
                {
                    AddLayer(DwgConstants.OpeningHeight);
                }
                if (hasOpeningDistanceFromGround)
                {
                    AddLayer(DwgConstants.OpeningDistanceFromGround);
                }
            }
        }
        /// <summary>
        /// Every layer is created with the default line weight. The name, color and linetype come
        /// from the constant context.
        /// </summary>
        protected virtual void AddLayer(TeighaLayerPropertyContext context)
        {
            TeighaCore.AddLayer(context.LayerName, context.Color, context.Linetype, TeighaLineWeight.Default);
        }
        /// <summary>
        /// Writes the name "P" plus the index, for example "P3", at the point. An optional
        /// description goes to its right, on the same rise.
        /// </summary>
        protected void AddPointText(SketchPoint sketchPoint, int pointIndex)
        {
            var text = "P" + pointIndex;
            var description = sketchPoint.PointStyle.Description;
            AddText(sketchPoint, 0, 0, TextRisePoint, text, DwgConstants.PointName.LayerName);
            if (!string.IsNullOrEmpty(description))
            {
                var nameOffset = GetTextWidth(text) / 2;
                var descOffset = GetTextWidth(description) / 2;
                // This is a center-to-center offset, so a SeparatorLength gap remains between the
                // two texts. With a name width of 10, a separator of 4 and a description width of
                // 20, the offset is 5 + 4 + 10 = 19.
                var totalLength = nameOffset + SeparatorLength + descOffset;
                AddText(sketchPoint, 0, totalLength, TextRisePoint, description, DwgConstants.PointDescription.LayerName);
            }

        }
        /// <summary>
        /// Picks the layer by measurement state and delegates the drawing to the derived overload.
        /// </summary>
        protected void DrawLine(SketchLine line)
        {
            if (line.IsMeasured)
            {
                DrawLine(line, DwgConstants.MeasuredLine.LayerName);
            }
            else
            {
                DrawLine(line, DwgConstants.SketchLine.LayerName);
            }
        }
        protected abstract void DrawLine(SketchLine line, string layerName);
        /// <summary>
        /// Places three texts at the line midpoint, rotated to the outward text angle. The length
        /// text is centered, the line name sits to its left and the description sits to its right.
        /// </summary>
        protected void AddLineText(SketchLine line, int lineNumber, EPolygonDirection direction)
        {
            var alignmentPoint = CadDrawingHelper.GetLineMiddlePoint(line);
            var angle = CadDrawingHelper.GetTextAngle(GetOutwardsAngle(line, direction));
            var lineName = CadItemNumberingHelper.GetNameFromIndex(lineNumber, false);
            var lineLength = MeasurementLabelHelper.GetMeasurementText(NumberLocalization, line, CoordinateConverter, IsSketchScaled);
            var description = line.Description;
            // Despite its name, this is half the width of the length text. Both the name and the
            // description are spaced from it.
            var lineNameMiddle = GetTextWidth(lineLength) / 2;
            var nameMiddle = GetTextWidth(lineName) / 2;

            // With a length width of 12, a separator of 4 and a name width of 6, the name is
            // shifted 4 + 6 + 3 = 13 to the left of the length text.
            var nameTotal = SeparatorLength + lineNameMiddle + nameMiddle;

            AddText(alignmentPoint, angle, -nameTotal, TextRiseLine, lineName, DwgConstants.LineName.LayerName);
            AddText(alignmentPoint, angle, 0, TextRiseLine, lineLength, DwgConstants.LineLenght.LayerName);
            if (!string.IsNullOrEmpty(description))
            {
                var descMiddle = GetTextWidth(description) / 2;
                var descTotal = SeparatorLength + lineNameMiddle + descMiddle;
                AddText(alignmentPoint, angle, descTotal, TextRiseLine, description, DwgConstants.LineDescription.LayerName);
            }
        }
        /// <summary>
        /// Converts the line's angle through the coordinate converter, then lets GetCcwLineAngle
        /// adjust it for the polygon's winding direction.
        /// </summary>
        protected double GetOutwardsAngle(SketchLine line, EPolygonDirection direction)
        {
            return CadDrawingHelper.GetCcwLineAngle(CadDrawingHelper.GetAngle(line, CoordinateConverter), direction);
        }
        protected void AddText(SketchPoint sketchPoint, double angle, double xOffset, double yOffset,
            string text, string layerName)
        {
            // Null or empty text produces no entity at all.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            var point = ConvertPoint(sketchPoint);
            var alignmentPoint = CalcTextAlignmentPoint(point, angle, xOffset, yOffset);
            var pointedAngle = CadDrawingHelper.GetPointedAngle(angle, 0.05);
            // The converted text comes back as a list of lines, which the list overload of
            // PrintText prints one after another.
            var filteredText = DwgStringConverter.ReplaceSymbols(text);
            PrintText(layerName, alignmentPoint, pointedAngle, filteredText);

        }
        protected abstract Point3D ConvertPoint(SketchPoint point);
        /// <summary>
        /// Prints each line of text at the alignment point and then lets the derived NewLine move
        /// it for the next line.
        /// </summary>
        protected virtual void PrintText(string layerName, Point3D alignmentPoint, double pointedAngle, List<string> filteredText)
        {
            foreach (var line in filteredText)
            {
                PrintText(layerName, alignmentPoint, pointedAngle, line);
                NewLine(alignmentPoint);
            }
        }
        protected abstract void PrintText(string layerName, Point3D alignmentPoint, double pointedAngle, string filteredText);
        protected abstract void NewLine(Point3D alignmentPoint);

        /// <summary>
        /// Rotates the local offset (xOffset along the text, yOffset across it) by the angle and
        /// adds it to the point, leaving Z unchanged. For angle π/2, xOffset 2 and yOffset 1, this
        /// gives rotationX = -1 and rotationY = 2.
        /// </summary>
        protected virtual Point3D CalcTextAlignmentPoint(Point3D point, double angle, double xOffset, double yOffset)
        {
            var rotationX = -yOffset * Math.Sin(angle) + xOffset * Math.Cos(angle);
            var rotationY = yOffset * Math.Cos(angle) + xOffset * Math.Sin(angle);
            return new Point3D(point.X + rotationX, point.Y + rotationY, point.Z);
        }
        protected abstract void AddBlockRef(Point3D position, string blockName);
        /// <summary>
        /// Loads the marker block once, then places one reference per marker. Each marker's
        /// description goes TextRiseLine below its position.
        /// </summary>
        protected void AddMarkers(Sketch sketch)
        {
            var blockPath = CadResourceHelper.GetDeployedResourcePath("Marker.dxf");
            // Returning here when there are no markers means the block is never loaded.
            if (!sketch.Markers.Any())
            {
                return;
            }
            var blockName = "Marker";
            TeighaCore.LoadBlock(blockPath, blockName, DwgConstants.Marker.LayerName);
            foreach (var marker in sketch.Markers)
            {
                var point = ConvertPoint(marker.Position);
                AddBlockRef(point, blockName);
                AddText(marker.Position, 0, 0, -TextRiseLine, marker.Description, DwgConstants.MarkerDescription.LayerName);
            }
        }
        /// <summary>
        /// Places each free label TextRiseLine below its position on the Text layer, with no
        /// rotation.
        /// </summary>
        protected void AddText(Sketch sketch)
        {
            foreach (var text in sketch.Labels)
            {
                AddText(text.Position, 0, 0, -TextRiseLine, text.LabelText, DwgConstants.Text.LayerName);
            }
        }
        /// <summary>
        /// Measures the text at TextSize and returns only the width; the measured height is
        /// discarded.
        /// </summary>
        protected double GetTextWidth(string text)
        {
            double width;
            double height;
            _textMeter.TryMeasureTextWidthDwg(text, TextSize, out width, out height);
            return width;
        }
        /// <summary>
        /// Applies the inherited scalar Localize to X, Y and Z in turn.
        /// </summary>
        protected Point3D Localize(Point3D pointMeter)
        {
            pointMeter.X = base.Localize(pointMeter.X);
            pointMeter.Y = base.Localize(pointMeter.Y);
            pointMeter.Z = base.Localize(pointMeter.Z);
            return pointMeter;
        }
    }
}
