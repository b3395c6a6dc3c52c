/*
 * Places marker icons, free text labels and numbered scene icons onto a PDF sketch drawing,
 * converting sketch positions into paper coordinates through the shared DrawingContext. Every
 * drawn point and text box corner goes through CheckPaperLimitsAndAddPoint, which feeds one
 * running _checkLimits flag into PdfDrawingHelper.CheckPaperLimits along with the context's paper
 * and limit boxes. Each drawing call registers its icon once, at a fixed paper height with the
 * width taken from the image's aspect ratio, and then appends it by reference name for each item.
 * Scene icons are drawn in a translated and rotated frame that is undone after each place, so the
 * content stream's transform ends where it started.
 */
using System;
using System.Collections.Generic;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Microsoft.Extensions.Logging;

namespace Zalvalix.Service.PdfExport.Pdf.Drawing
{
    internal class MarkerDrawer
    {
        private readonly DrawingContext _context;
        /// <summary>
        /// Fixed paper height given to every registered icon. CheckLimitsForDocumentPlaces uses it
        /// directly, so its positions match the ones DrawDocumentPlaces computes from the
        /// registered height.
        /// </summary>
        private const double MarkerHeight = 23.40208;
        /// <summary>
        /// Running result of the limit checks. Each call feeds the previous value back into the
        /// helper and stores what it returns.
        /// </summary>
        private bool _checkLimits;
        private readonly ResourceManager _resourceManager;
        private readonly ILogger _logger;
        private readonly ExportConfig _exportConfig;

        public const string NewLineConstant = "\n";

        public MarkerDrawer(ResourceManager resourceManager, DrawingContext context, ExportConfig exportConfig, ILogger logger)
        {
            _resourceManager = resourceManager;
            _context = context;
            _logger = logger;
            _exportConfig = exportConfig;
        }

        /// <summary>
        /// Returns before registering the icon when there are no markers. Otherwise each marker
        /// gets the same "Marker" image plus its description text.
        /// </summary>
        public void DrawMarkers(Sketch sketch, FixedContent drawing)
        {
            if (sketch.Markers.Count <= 0)
            {
                return;
            }

            var label = $"marker.png";
            var name = "Marker";

            RegisterImage(label, name, out var markerWidthPaper, out var markerHeightPaper);
            foreach (var marker in sketch.Markers)
            {
                var position = GetDrawingCoordinates(marker.Position, sketch.GetCoordinateConverter());
                // The icon's bottom-left corner is the marker point moved by minus half the icon
                // width and 0. For example, width 18 at (100, 50) gives corners (91, 50) and (109,
                // 73.40208), so the icon stands above the point, centred on it.
                var bottomLeftCorner = position.ShiftPoint(-markerWidthPaper / 2, 0);
                var topRightCorner = new Point2D(bottomLeftCorner.X + markerWidthPaper, bottomLeftCorner.Y + markerHeightPaper);
                // Both corners are checked so the whole icon, not just its anchor, counts toward
                // the paper limits.
                CheckPaperLimitsAndAddPoint(bottomLeftCorner);
                CheckPaperLimitsAndAddPoint(topRightCorner);
                drawing.Content.AppendImage(name, bottomLeftCorner.X, bottomLeftCorner.Y, markerWidthPaper, markerHeightPaper);

                // A rise of -10 without centring puts the description's limit box between Y-2h-10
                // and Y-10, where h is the text box height, so it sits below the marker point.
                DrawText(drawing, marker.Description, position, -10, false);
            }
        }

        public void DrawTextLabels(Sketch sketch, FixedContent drawing)
        {
            foreach (var label in sketch.Labels)
            {
                var position = GetDrawingCoordinates(label.Position, sketch.GetCoordinateConverter());
                CheckPaperLimitsAndAddPoint(position);
                DrawText(drawing, label.LabelText, position, 0, true);
            }
        }

        /// <summary>
        /// Empty or null text draws nothing and adds no limits. The text is offset horizontally by
        /// the measured half-width and raised by textRise, and its box corners are then fed into
        /// the limit check.
        /// </summary>
        private void DrawText(FixedContent drawing, string text, Point2D position, double textRise, bool centerVertically)
        {
            if (!string.IsNullOrEmpty(text))
            {
                var textBoxOffset = PdfDrawingHelper.GetCenteringTextOffset(text, _context.TextMeter, out var textBoxHeight);
                // With centring, the rise grows by the text box height. For example, height 5 and
                // rise 0 give rise 5, so the box spans Y-5 to Y+5 around the point.
                var textRiseWithCentering = centerVertically ? textRise + textBoxHeight : textRise;
                drawing.Content.AppendText(PdfDrawingHelper.GetTextObject(position, 0, text, textBoxOffset, textRiseWithCentering, _exportConfig));

                // The box is twice the text height tall and ends at the risen baseline position.
                // Its width is twice textBoxOffset.
                var text_bottomLeftCorner = new Point2D(position.X - textBoxOffset, position.Y - 2 * textBoxHeight + textRiseWithCentering);
                var text_topRightCorner = new Point2D(position.X + textBoxOffset, position.Y + textRiseWithCentering);
                CheckPaperLimitsAndAddPoint(text_bottomLeftCorner);
                CheckPaperLimitsAndAddPoint(text_topRightCorner);
            }
        }

        /// <summary>
        /// A null list draws nothing. Each place gets the scene icon, its scene count and its
        /// 1-based position in the list, all drawn in a frame moved to the place and turned to its
        /// line.
        /// </summary>
        public void DrawDocumentPlaces(IList<DocumentPlace> documentPlaces, Sketch sketch, FixedContent drawing)
        {
            if (documentPlaces == null)
            {
                return;
            }

            var placeIndex = 1;
            var label = "ic_scene_marker.png";
            var name = "scene_icon";
            RegisterImage(label, name, out var markerWidthPaper, out var markerHeightPaper);
            // Both coordinates use the icon height, centring the icon on the origin of the
            // translated frame rather than on a page position.
            var imageOffset = GetImageBottomLeftCorner(markerHeightPaper);
            foreach (var documentPlace in documentPlaces)
            {
                var position = GetPlacePosition(documentPlace, sketch, markerHeightPaper);
                CheckPaperLimitsAndAddPoint(position);
                // The returned angle is kept so ResetTransformation can undo exactly the rotation
                // applied here.
                var angle = SetTransformation(sketch, drawing, documentPlace.LineId, position);

                drawing.Content.AppendImage(name, imageOffset.X, imageOffset.Y, markerWidthPaper, markerHeightPaper);
                // Both texts are positioned relative to the same icon corner inside the rotated
                // frame, so they turn with the icon. Each one sets its own fill colour first.
                AddNumberOfScenes(drawing, documentPlace.SceneReferences.Count, markerWidthPaper, imageOffset);
                AddPlaceIndex(drawing, placeIndex, markerWidthPaper, imageOffset);

                // Without this reset, the next place's translation and rotation would stack onto
                // this one.
                ResetTransformation(drawing, angle, position);
                placeIndex++;
            }
        }

        /// <summary>
        /// Writes the scene count in white over the icon, a third of the icon width above the icon
        /// corner.
        /// </summary>
        internal static void AddNumberOfScenes(FixedContent icon, int i, double markerWidthPaper, Point2D markerPosition)
        {
            icon.Content.SetDeviceNonStrokingColor(new[] { 1d, 1d, 1d });
            var vertical = 0.33 * markerWidthPaper;
            // Counts of 10 or more start further left (0.2 instead of 0.35 of the width), making
            // room for the extra digit.
            var horizontal = i < 10 ? 0.35 * markerWidthPaper : 0.2 * markerWidthPaper;
            icon.Content.AppendText(PdfDrawingHelper.GetTextObject(markerPosition, 0, i.ToString(), horizontal, vertical, 12));
        }

        /// <summary>
        /// Writes the place number in black near the icon's lower edge. Numbers of 10 or more start
        /// at 0.57 instead of 0.65 of the width.
        /// </summary>
        internal static void AddPlaceIndex(FixedContent icon, int placeIndex, double markerWidthPaper, Point2D markerPosition)
        {
            icon.Content.SetDeviceNonStrokingColor(new[] { 0d, 0d, 0d });
            var vertical = 0.05 * markerWidthPaper;
            var horizontal = placeIndex < 10 ? markerWidthPaper * 0.65 : markerWidthPaper * 0.57;
            icon.Content.AppendText(PdfDrawingHelper.GetTextObject(markerPosition, 0, placeIndex.ToString(), horizontal, vertical, 9));
        }

        /// <summary>
        /// Runs the same position calculation as DrawDocumentPlaces but only feeds the limit check,
        /// so the extent can be known without drawing. A null list is ignored.
        /// </summary>
        internal void CheckLimitsForDocumentPlaces(IList<DocumentPlace> documentPlaces, Sketch sketch)
        {
            if (documentPlaces == null)
            {
                return;
            }

            foreach (var documentPlace in documentPlaces)
            {
                var position = GetPlacePosition(documentPlace, sketch, MarkerHeight);
                CheckPaperLimitsAndAddPoint(position);
            }
        }

        private void RegisterImage(string iconName, string referenceName, out double markerWidthPaper, out double markerHeightPaper)
        {
            //Specifies fixed icon height
            markerHeightPaper = MarkerHeight;
            // The height is fixed first because the width derived from it depends on the image's
            // proportions.
            RegisterImage(iconName, referenceName, out markerWidthPaper, markerHeightPaper, _resourceManager, _logger);
        }

        internal static void RegisterImage(string iconName, string referenceName, out double markerWidthPaper, double markerHeightPaper, ResourceManager manager, ILogger logger)
        {
            var image = PdfResourceHelper.GetResourceImage(iconName, referenceName, logger);
            // For example, a 46×60 pixel image at height 23.40208 gets width 23.40208 × 46 / 60 ≈
            // 17.94.
            markerWidthPaper = markerHeightPaper * image.Width / image.Height;
            manager.RegisterResource(image);
        }

        /// <summary>
        /// Places attached to a line that is found in the sketch take a point along that line. Any
        /// other place, including one whose line is missing, uses its own stored position.
        /// </summary>
        private Point2D GetPlacePosition(DocumentPlace documentPlace, Sketch sketch, double imageSize)
        {
            Point2D position;
            var polygonAndLine = sketch.GetPolygonAndLineByLineId(documentPlace.LineId);
            if (documentPlace.IsAttachedToLine && polygonAndLine != null)
            {
                // Half the icon size plus 10%. For example, 23.40208 × 1.1 / 2 ≈ 12.87.
                var offset = imageSize * (1 + 0.1) / 2;
                // Inside places keep the positive offset and every other type gets the negative
                // one, choosing the side of the line.
                offset = documentPlace.Type == PlacePositionType.Inside ? offset : -offset;
                var polygon = polygonAndLine.Item1;
                var line = polygonAndLine.Item2;
                var point = PdfDrawingHelper.GetLineRelativePoint(line, documentPlace.PositionOnLine);
                position = GetDrawingCoordinates(point, sketch.GetCoordinateConverter());
                SetInwardImageDisplacement(position, polygon, line, offset, sketch.GetCoordinateConverter());
            }
            else
            {
                // The stored position is run through the sketch's converter as a World2DPoint
                // before being turned into drawing coordinates.
                var point = documentPlace.Position;
                var coordinateConverter = sketch.GetCoordinateConverter();
                var world2dPoint = coordinateConverter.Convert(new World2DPoint(point.X, point.Y));
                position = GetDrawingCoordinates(world2dPoint, coordinateConverter);

                // Only this branch checks limits itself. The line-attached branch relies on the
                // caller's check.
                CheckPaperLimitsAndAddPoint(position);
            }

            return position;
        }

        private Point2D GetImageBottomLeftCorner(double markerSize)
        {
            return new Point2D(-markerSize / 2, -markerSize / 2);
        }

        private void SetInwardImageDisplacement(Point2D position, SketchPolygon polygon, SketchLine line, double offset, ICoordinateConverter coordinateConverter)
        {
            // Open polygons have no computed winding, so Clockwise is assumed for the
            // perpendicular direction.
            var polygonDirection = EPolygonDirection.Clockwise;
            if (polygon.IsClosed)
            {
                polygonDirection = polygon.GetPolygonDirection(coordinateConverter);
            }

            var lineAngle = PdfDrawingHelper.GetAngle(line, coordinateConverter);
            position.GetPerpendicularOffsetPoint(-offset, lineAngle, polygonDirection);
        }

        /// <summary>
        /// Moves the origin to the place position and, when the place's line exists, rotates by the
        /// line angle after GetPointedAngle adjusts it with π/50. Without a line the icon is only
        /// translated and 0 is returned.
        /// </summary>
        private double SetTransformation(Sketch sketch, FixedContent drawing, IdType lineId, Point2D position)
        {
            var line = sketch.GetPolygonAndLineByLineId(lineId)?.Item2;
            if (line != null)
            {
                var angle = PdfDrawingHelper.GetAngle(line, sketch.GetCoordinateConverter());
                angle = PdfDrawingHelper.GetPointedAngle(angle, Math.PI / 50);

                drawing.Content.SetTranslation(position.X, position.Y);
                drawing.Content.SetRotation(angle);
                return angle;
            }

            drawing.Content.SetTranslation(position.X, position.Y);
            return 0;
        }

        /// <summary>
        /// The rotation is undone before the translation, mirroring the order in which
        /// SetTransformation applied them.
        /// </summary>
        private void ResetTransformation(FixedContent drawing, double angle, Point2D position)
        {
            drawing.Content.SetRotation(-angle);
            drawing.Content.SetTranslation(-position.X, -position.Y);
        }

        /// <summary>
        /// The helper gets the previous flag and returns the new one, so the flag accumulates
        /// across all points checked by this instance.
        /// </summary>
        private void CheckPaperLimitsAndAddPoint(Point2D point)
        {
            _checkLimits = PdfDrawingHelper.CheckPaperLimits(point, _context.PaperBox, _checkLimits, _context.LimitBox);
        }

        private Point2D GetDrawingCoordinates(SketchPoint sketchPoint, ICoordinateConverter coordinateConverter)
        {
            // All offset, centring and scaling values come from the shared context, so whatever
            // sets them before drawing decides where every item lands.
            return PdfDrawingHelper.GetDrawingCoordinates(sketchPoint, coordinateConverter, _context.ScalingFactor, _context.PaperUnits, _context.OffsetX, _context.OffsetY, _context.CenteringOffsetX, _context.CenteringOffsetY);
        }
    }
}
