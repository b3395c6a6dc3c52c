/*
 * Turns a list of sketch drawing elements into map feature objects on one layer. DisplayObjects
 * creates a fresh BulkObjectsSender and, for each element, calls DisplayObject, which picks an Add
 * method from the element's runtime type. Each Add method appends lines, circles, text textures or
 * poly textures to that sender. After the sender's using block ends, elements whose IsVisible is
 * false each get a separate visibility command through the executor. The Add methods write to
 * whichever sender DisplayObjects last assigned, so they need to run inside that loop.
 */
using Android.App;
using Android.Content.Res;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Telrenex.Api.Service.DataModel.Query;
using System;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public abstract class SketchFeatureLayer : MapFeatureLayer
    {
        protected const double Rotation = 0.0;
        /// <summary>
        /// Passed to CalculateWallOpeningArcPoints when the door swing arc is built in
        /// AddDoorOpening.
        /// </summary>
        protected const double LineLength = 0.25;
        /// <summary>
        /// Arrow head size in density-independent units, scaled by the screen density in the
        /// constructor.
        /// </summary>
        private const float DefaultArrowLengthPointSize = 0.7f;

        /// <summary>
        /// Capacity handed to each BulkObjectsSender created in DisplayObjects.
        /// </summary>
        private const int ObjectsSenderCapacity = 80;
        /// <summary>
        /// When false, selected elements are skipped by DisplayObject and left out of the
        /// visibility pass in DisplayObjects.
        /// </summary>
        private readonly bool _showSelected;
        /// <summary>
        /// When false, measurement labels are not added at all, while volume and area labels are
        /// still added with empty text so their ids keep a feature.
        /// </summary>
        private readonly bool _displayText;
        /// <summary>
        /// Read once per instance from the Android application context's display metrics.
        /// </summary>
        private readonly float displayScaleFactor = Application.Context.Resources.DisplayMetrics.Density;
        /// <summary>
        /// Reassigned at the start of every DisplayObjects call and disposed at the end of its
        /// using block. Before the first call it is null, and afterwards it holds the disposed
        /// instance.
        /// </summary>
        protected BulkObjectsSender BulkObjectsSender;

        private readonly float _lineArrowSize;

        /// <summary>
        /// Passed into the measurement text helper for line labels. In AddAreaAndCircumference it
        /// swaps the label for the sketch-on-photo circumference alone.
        /// </summary>
        public bool IgnoreAreaMeasurements { get; set; }

        protected SketchFeatureLayer(ICommandExecutor executor, int compositeId, int layerId, CameraModel camera, bool showSelected, bool displayText, int priority)
            : base(executor, compositeId, layerId, camera, priority)
        {
            _showSelected = showSelected;
            _displayText = displayText;

            // For example, a density of 2.0 gives an arrow size of 0.7 × 2.0 = 1.4.
            _lineArrowSize = DefaultArrowLengthPointSize*displayScaleFactor;
        }

        /// <summary>
        /// Draws the point as a circle with zero rotation at the line z offset.
        /// </summary>
        protected void AddSketchPoint(DrawingSketchPoint point, string id)
        {
            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildCircle(point.Position, 0.0, id, LineZOffset));
        }

        protected void AddTextLabel(DrawingSketchLabel label, string id)
        {
            // A missing label text object or a null text both fall back to an empty string, so the
            // label is still added.
            string text = string.Empty;
            if (label.SketchLabelText != null && label.SketchLabelText.LabelText != null)
                text = label.SketchLabelText.LabelText;

            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(label.SketchLabelPosition.Position, 0.0, text, id, ETextAlignment.TopCenter, TextZOffset));
        }

        protected void AddSketchLine(DrawingSketchLine line, string id, bool isSketchScaled)
        {
            // A straight segment from the start point's position to the end point's position.
            BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(line.StartPoint.Position, line.EndPoint.Position, id, LineZOffset));
        }

        /// <summary>
        /// Draws nothing while the line or either of its end points is selected. Otherwise it draws
        /// two strokes from the arrow tip to the left and right points, both under the arrow head's
        /// id.
        /// </summary>
        private void AddArrowHead(DrawingArrowHead arrowHead)
        {
            DrawingSketchLine line = arrowHead.Line;
            if (!line.Selected && !line.StartPoint.Selected && !line.EndPoint.Selected)
            {
                DrawingElementPoints arrowHeadPoints = DrawCalculationHelper.CalculateArrowHead(line, arrowHead.Position, _lineArrowSize);

                BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(arrowHeadPoints.CommonPoint, arrowHeadPoints.LeftPoint, arrowHead.Id, LineZOffset));
                BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(arrowHeadPoints.CommonPoint, arrowHeadPoints.RightPoint, arrowHead.Id, LineZOffset));
            }
        }

        protected void AddLineMeasurementLabel(DrawingMeasurementLabel label, bool isSketchScaled)
        {
            DrawingSketchLine line = label.DrawingSketchLine;

            // Skipped when text display is off or the line has no underlying SketchLine.
            if (_displayText && label.DrawingSketchLine.SketchLine != null)
            {
                World2DPoint startPoint = line.StartPoint.Position;
                World2DPoint endPoint = line.EndPoint.Position;

                if (startPoint != null && endPoint != null)
                {
                    // The label sits at the line's midpoint, rotated to follow the line's
                    // direction.
                    World2DPoint centerPoint = LineCalculationHelper.GetSketchLineCenterPoint(startPoint, endPoint);

                    bool isRotated;
                    double rotation = DrawingCalculationHelper.GetTextRotation(startPoint, endPoint, out isRotated);
                    string labelText = MeasurementLabelHelper.GetMeasurementText(NumberLocalization, label.DrawingSketchLine.SketchLine,
                        label.DrawingSketchLine.ProjectedLength, isSketchScaled, IgnoreAreaMeasurements);

                    // InvertedText flips only the isRotated flag that drives the alignment; the
                    // rotation angle itself is left unchanged.
                    isRotated = label.InvertedText ? !isRotated : isRotated;

                    ETextAlignment alignment = DrawingCalculationHelper.GetMeasurementLabelAlignment(line.PolygonDirection, isRotated);

                    BulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(centerPoint, rotation, labelText, label.Id, alignment, TextZOffset));
                }
            }
        }

        protected void AddVolume(DrawingExcavationVolume volume)
        {
            // The label goes at the centroid of the excavation vertices, and an invalid centroid
            // adds nothing.
            Zalvalix.Core.DistoMath.Point2D polygonCenter = Zalvalix.Core.DistoMath.CPolygon2D.GetCentroid(volume.Vertices);
            var labelPosition = new World2DPoint(polygonCenter.X, polygonCenter.Y);

            if (!labelPosition.IsValid)
                return;

            string formattedArea = NumberLocalization.GetText(volume.ExcavationVolume, DataModel.Localization.MeasureType.Volume);

            // When text display is off, the object is still added but with empty text.
            string text = string.Empty;
            if (_displayText)
            {
                text = string.Format("{0}", formattedArea);
            }
            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(labelPosition, 0.0, text, volume.Id, ETextAlignment.Center, TextZOffset));
        }

        protected void AddAreaAndCircumference(DrawingSketchPolygon polygon, DrawingPolygonArea area, Service.SketchAndDoc.DisplayOptions displayOptions)
        {
            World2DPoint centroid = polygon.CenterPoint;

            // Nothing is added when the polygon's center point is invalid or when both the area
            // and the circumference labels are turned off.
            if (!centroid.IsValid)
                return;

            if (!displayOptions.IsShowAreaLabels && !displayOptions.IsShowCircumferenceLabels)
            {
                return;
            }

            string formattedArea = NumberLocalization.GetText(area.PolygonArea, DataModel.Localization.MeasureType.Area);
            string formattedCircumference = NumberLocalization.GetText(area.PolygonCircumference, DataModel.Localization.MeasureType.Length);

            string text = string.Empty;
            if (_displayText)
            {
                if (!IgnoreAreaMeasurements)
                {
                    // With both flags on, the text is the area and the circumference on two lines.
                    // With only one flag on, it is that value alone, with no line break.
                    string textArea = displayOptions.IsShowAreaLabels ? formattedArea : string.Empty;
                    string br = displayOptions.IsShowAreaLabels && displayOptions.IsShowCircumferenceLabels ? "\n" : string.Empty;
                    string textCircum = displayOptions.IsShowCircumferenceLabels ? formattedCircumference : string.Empty;
                    text = textArea + br + textCircum;
                }
                else
                {
                    // In this branch the area and circumference flags are not consulted: the label
                    // is always the sketch-on-photo circumference.
                    formattedCircumference = NumberLocalization.GetText(area.PolygonCircumferenceForSketchOnPhoto, DataModel.Localization.MeasureType.Length);
                    text = string.Format("{0}", formattedCircumference);
                }
            }

            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(centroid, 0.0, text, area.Id, ETextAlignment.Center, TextZOffset));
        }

        protected void DisplayObjects(IList<DrawingElement> elements, bool isSketchScaled, Service.SketchAndDoc.DisplayOptions displayOptions)
        {
            try
            {
                // A new sender is made on each call and disposed when the drawing loop finishes,
                // before the visibility pass below.
                using (BulkObjectsSender = new BulkObjectsSender(LayerId, CompositeId, Executor, ObjectsSenderCapacity))
                {
                    for (int i = 0; i < elements.Count; i++)
                    {
                        // The try sits around each element, so a failing element is logged and the
                        // remaining elements are still drawn.
                        try
                        {
                            DisplayObject(elements[i], isSketchScaled, displayOptions);
                        }
                        catch (Exception e)
                        {
                            Logger.Error("Exception while Displaying Objects", e);
                        }
                    }
                }

                // This pass runs after the sender is disposed and uses the same skip rule as
                // DisplayObject. An element gets a hide or show command only if _showSelected is
                // true or the element is not selected.
                foreach (DrawingElement element in elements)
                {
                    if (element.IsVisible == false)
                    {
                        if (_showSelected || !element.Selected)
                        {
                            SetVisibilityCommand(element);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        protected void AddOpening(DrawingSketchWallOpening wallOpening)
        {

            // Door openings draw a swing. Windows and plain wall openings draw a rectangle. Any
            // other opening type draws nothing.
            switch (wallOpening.WallOpeningType)
            {
                case WallOpeningType.Door:
                    AddDoorOpening(wallOpening);
                    break;

                case WallOpeningType.Window:
                case WallOpeningType.WallOpening:
                    AddWallWindowOpening(wallOpening);
                    break;
            }
        }

        protected void AddWallWindowOpening(DrawingSketchWallOpening wallOpening)
        {
            World2DPoint[] vertices;
            // Plain wall openings and windows get their four corners from different helpers, but
            // both draw the same closed outline.
            if (wallOpening.WallOpeningType == WallOpeningType.WallOpening)
                vertices = SketchLineCalculationHelper.CalculateOpeningVertices(wallOpening);
            else
                vertices = SketchLineCalculationHelper.CalculateWindowVertices(wallOpening);

            // Four segments joining vertices 0→1→2→3→0, so the helper's result must hold at least
            // four points.
            BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(vertices[0], vertices[1], wallOpening.Id, LineZOffset));
            BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(vertices[1], vertices[2], wallOpening.Id, LineZOffset));
            BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(vertices[2], vertices[3], wallOpening.Id, LineZOffset));
            BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(vertices[3], vertices[0], wallOpening.Id, LineZOffset));

            AddSelectionLines(wallOpening);
        }

        protected void AddDoorOpening(DrawingSketchWallOpening wallOpening)
        {
            var doorOpening = SketchLineCalculationHelper.CalculateDoorOpening(wallOpening);

            // The two legs of the door run from the shared vertex, one along the wall and one
            // orthogonal to it.
            BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(doorOpening.CommonVertice, doorOpening.ParallelVertice, wallOpening.Id, LineZOffset));
            BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(doorOpening.CommonVertice, doorOpening.OrthogonalVertice, wallOpening.Id, LineZOffset));

            var arcPoints = DrawCalculationHelper.CalculateWallOpeningArcPoints(doorOpening.OrthogonalVertice, doorOpening.ParallelVertice, doorOpening.CommonVertice, LineLength);

            // The arc is drawn as a polyline between consecutive points, so n points give n−1
            // segments. The list must not be empty, since element 0 is read before the loop.
            var previousPoint = arcPoints[0];
            for (var i = 1; i < arcPoints.Count; i++)
            {
                var nextPoint = arcPoints[i];
                BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(previousPoint, nextPoint, wallOpening.Id, LineZOffset));
                previousPoint = nextPoint;
            }

            AddSelectionLines(wallOpening);
        }

        private void AddSelectionLines(DrawingSketchWallOpening wallOpening)
        {
            // Extra selection guides appear only while the opening is selected: four lines and two
            // length labels.
            if (wallOpening.Selected)
            {
                DrawSelectionLine(wallOpening.LeftSelectionLine);
                DrawSelectionLine(wallOpening.RightSelectionLine);
                DrawSelectionLine(wallOpening.LeftSelectionLineEnding);
                DrawSelectionLine(wallOpening.RightSelectionLineEnding);

                DrawSelectionLabel(wallOpening.LeftSelectionLabel);
                DrawSelectionLabel(wallOpening.RightSelectionLabel);
            }
        }

        private void DrawSelectionLine(DrawingSelectionLine selectionLine)
        {
            // Null selection lines are skipped, so any of the four can be absent.
            if (selectionLine != null)
            {
                BulkObjectsSender.AddObject(FeatureObjectFactory.Build2DLine(selectionLine.StartPoint, selectionLine.EndPoint, selectionLine.Id, LineZOffset));
            }
        }

        private void DrawSelectionLabel(DrawingSelectionLabel label)
        {
            bool isRotated;
            // The rotation follows the label's start-to-end direction. The alignment combines the
            // rotation flag with the label's Sign, and the text is the label's length formatted as
            // a length.
            double rotation = DrawingCalculationHelper.GetTextRotation(label.StartPosition, label.EndPosition, out isRotated);
            string labelText = NumberLocalization.GetText(label.Length, DataModel.Localization.MeasureType.Length);
            ETextAlignment alignment = DrawingCalculationHelper.GetTextAlignment(isRotated, label.Sign);

            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(alignment, label.Position, rotation, labelText, label.Id, TextZOffset));
        }

        /// <summary>
        /// Chooses one Add method per element by testing types in a fixed order and returning at
        /// the first match. Points, lines, polygons, text labels, wall openings and markers also
        /// need a non-null Id. Places, measurement labels, arrow heads, polygon areas and volumes
        /// are matched by type alone. Elements that match no type produce nothing.
        /// </summary>
        protected virtual void DisplayObject(DrawingElement element, bool isSketchScaled, Service.SketchAndDoc.DisplayOptions displayOptions)
        {
            // Same as _showSelected || !element.Selected: selected elements are hidden from
            // drawing unless the layer shows selections.
            if (!(element.Selected && !_showSelected))
            {
                var sketchPoint = element as DrawingSketchPoint;
                if (sketchPoint?.Id != null)
                {
                    AddSketchPoint(sketchPoint, sketchPoint.Id);
                    return;
                }

                var sketchLine = element as DrawingSketchLine;
                if (sketchLine?.Id != null)
                {
                    AddSketchLine(sketchLine, sketchLine.Id, isSketchScaled);
                    return;
                }

                var polygon = element as DrawingSketchPolygon;
                if (polygon?.Id != null)
                {
                    // Only closed polygons get a filled area. An open polygon still returns here,
                    // so it draws nothing.
                    if (polygon.SketchPolygon != null && polygon.SketchPolygon.IsClosed)
                    {
                        AddArea(polygon.GetVertices(), polygon.Id);
                    }
                    return;
                }

                var label = element as DrawingSketchLabel;
                if (label?.Id != null)
                {
                    AddTextLabel(label, label.Id);
                    return;
                }

                var wallOpening = element as DrawingSketchWallOpening;
                if (wallOpening?.Id != null)
                {
                    AddOpening(wallOpening);
                    return;
                }

                var place = element as DrawingDocumentPlace;
                if (place != null)
                {
                    AddPlace(place);
                    return;
                }
                var lablel = element as DrawingMeasurementLabel;
                if (lablel != null)
                {
                    // Measurement labels are drawn only when distance labels are turned on in the
                    // display options.
                    if(displayOptions.IsShowDistanceLabels)
                        AddLineMeasurementLabel(lablel, isSketchScaled);

                    return;
                }
                var arrowHead = element as DrawingArrowHead;
                if (arrowHead != null)
                {
                    AddArrowHead(arrowHead);
                    return;
                }

                var polygonArea = element as DrawingPolygonArea;
                if (polygonArea != null)
                {
                    // The area and circumference label appears only for closed polygons.
                    if (polygonArea.Polygon.IsPolygonClosed)
                    {
                        AddAreaAndCircumference(polygonArea.Polygon, polygonArea, displayOptions);
                    }

                    return;
                }

                var marker = element as DrawingSketchMarker;
                if (marker?.Id != null)
                {
                    // A marker is a circle plus, when it has a description, a text label beside
                    // it.
                    AddMarker(marker.MarkerPosition, marker.Id);
                    AddMarkerLabel(marker);
                    return;
                }

                var volume = element as DrawingExcavationVolume;
                if (volume != null)
                {
                    AddVolume(volume);
                    return;
                }
            }
        }

        private void AddMarker(DrawingSketchPoint point, string id)
        {
            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildCircle(point.Position, 0.0, id, LineZOffset));
        }

        protected void AddMarkerLabel(DrawingSketchMarker marker)
        {
            if (!string.IsNullOrEmpty(marker.Description))
            {
                // The "_lbl" suffix gives the text a different id from the marker circle, which
                // uses marker.Id.
                string markerLblId = marker.Id + "_lbl";
                BulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(marker.MarkerPosition.Position, 0.0, marker.Description, markerLblId, ETextAlignment.Left, TextZOffset));
            }
        }

        private void AddPlace(DrawingDocumentPlace place)
        {
            // The marker is drawn with zero rotation when the place has no reference line.
            double directionAngle = 0.0;
            if (place.Line != null)
            {
                directionAngle = DrawingCalculationHelper.GetDocumentPlaceRotation(place.Line);
            }
            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildCircle(place.Position, directionAngle, place.Id, LineZOffset));
        }

        protected virtual void AddArea(IList<World2DPoint> vertices, string id)
        {
            // Lifts each 2D vertex to a map point with z = 0, keeping the vertex order for the
            // outline.
            var outline = new Map3DPoint[vertices.Count];
            for (int i = 0; i < vertices.Count; i++)
            {
                outline[i] = new Map3DPoint(vertices[i].X, vertices[i].Y, 0.0);
            }

            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildPolyTexture(outline, id));
        }

        protected void ChangeVisibility(DrawingElement element)
        {
            // Null and selected elements are ignored here whatever _showSelected is, unlike the
            // visibility pass in DisplayObjects.
            if (element != null && !element.Selected)
            {
                SetVisibilityCommand(element);
            }
        }

        private void SetVisibilityCommand(DrawingElement element)
        {
            // Sends one set-visibility command straight through the executor rather than through
            // the bulk sender, carrying the element's id and its current IsVisible.
            var setObjectParameters = new CmdSetObjectParameters
            {
                SetObjectParameters = new SetVisibilityObjectParams
                {
                    Id = element.Id,
                    Visible = element.IsVisible
                }
            };
            Executor.ExecuteLayerCommand(new LayerCommand(setObjectParameters, LayerId), CompositeId, false);
        }

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SketchFeatureLayer));
    }
}
