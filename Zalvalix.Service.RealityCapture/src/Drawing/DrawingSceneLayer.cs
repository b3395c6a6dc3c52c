/*
 * Turns a Scene's lines, areas and enhance areas into one flat collection of drawing elements. A
 * second mode replaces everything with a single overlay polygon for the part of the image that
 * cannot be measured. Update and SetMeasureableAreaCornerPoint each clear DrawingElements first,
 * so whichever runs last decides the content, and both end with NotifyLayerChanged. Label
 * visibility is decided when elements are built and again in SetLabelLengthThreshold, by comparing
 * line lengths and area bounding boxes with the base layer's thresholds. Selection looks up ids in
 * the same flat collection.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingSceneLayer : DrawingLayer
    {
        public const int LineLayerId = 10;
        /// <summary>
        /// Set by Update from its argument and forced to true by SetMeasureableAreaCornerPoint;
        /// ResetMeasureableAreaCornerPoint leaves it as it was.
        /// </summary>
        private bool _datasetReady;

        public ElementCollection Elements => DrawingElements;

        public bool DatasetReady
        {
            get => _datasetReady;
            set => _datasetReady = value;
        }

        /// <summary>
        /// Rebuilds the whole collection from the scene. Lines and areas whose id text equals
        /// builderElementId are skipped, but enhance areas are never skipped. Each label gets its
        /// visibility before it is added, using the thresholds current at that moment.
        /// </summary>
        public void Update(Scene scene, bool dataSetReady, string builderElementId)
        {
            _datasetReady = dataSetReady;

            DrawingElements.Clear();
            foreach (SceneLine line in scene.Lines)
            {
                if (line.Id.ToString() != builderElementId)
                {
                    DrawingSceneLine drawingSceneLine = new DrawingSceneLine(line);

                    drawingSceneLine.Label.IsVisible = ShouldBeVisible(drawingSceneLine.Label);

                    // The line, its two endpoints and its label go in as separate entries, so each
                    // can be found by its own id in the selection and threshold passes.
                    DrawingElements.Add(drawingSceneLine);
                    DrawingElements.Add(drawingSceneLine.StartPoint);
                    DrawingElements.Add(drawingSceneLine.EndPoint);
                    DrawingElements.Add(drawingSceneLine.Label);
                }
            }

            foreach (SceneArea area in scene.Areas)
            {
                if (area.Id.ToString() != builderElementId)
                {
                    DrawingSceneArea drawingSceneArea = new DrawingSceneArea(area);
                    DrawingElements.Add(drawingSceneArea);
                    // An area's nested elements are added after the area itself. Only the two
                    // label types among them get a visibility check; every other nested element is
                    // added unchanged.
                    foreach (DrawingElement element in drawingSceneArea.NestedElements)
                    {
                        DrawingSceneAreaLineLabel lineLabel = element as DrawingSceneAreaLineLabel;
                        DrawingSceneAreaLabel label = element as DrawingSceneAreaLabel;
                        if (lineLabel != null)
                        {
                            lineLabel.IsVisible = ShouldBeVisible(lineLabel);
                        }
                        if (label != null)
                        {
                            label.IsVisible = ShouldBeVisible(label);
                        }
                        DrawingElements.Add(element);
                    }
                }
            }

            foreach (SceneEnhanceArea enhanceArea in scene.EnhanceAreas)
            {
                DrawingSceneEnhanceArea drawingSceneEnhanceArea = new DrawingSceneEnhanceArea(enhanceArea, 80);
                DrawingElements.Add(drawingSceneEnhanceArea);
            }

            // Notified once, after all three passes, not once per element.
            NotifyLayerChanged();
        }

        /// <summary>
        /// Replaces all content with one six-vertex L-shaped polygon covering the image outside the
        /// measurable rectangle, whose bottom-left corner is the corner point (picture Y points
        /// down). Example: a corner of (600, 400) on an 800x600 image gives (0,0), (600,0),
        /// (600,400), (800,400), (800,600), (0,600).
        /// </summary>
        public void SetMeasureableAreaCornerPoint(PicturePoint measurableAreaCornerPoint, int width, int height)
        {
            // Marks the dataset ready whatever it was before and drops every scene element, so
            // scene lines come back only with a later Update.
            _datasetReady = true;
            DrawingElements.Clear();
            SceneArea unmeasurableArea = new SceneArea();
            XmlSerializableList<PicturePoint> picturePoints = new XmlSerializableList<PicturePoint>();
            picturePoints.Add(new PicturePoint
            {
                X = 0,
                Y = 0
            });
            picturePoints.Add(new PicturePoint
            {
                X = measurableAreaCornerPoint.X,
                Y = 0
            });
            picturePoints.Add(new PicturePoint
            {
                X = measurableAreaCornerPoint.X,
                Y = measurableAreaCornerPoint.Y
            });
            picturePoints.Add(new PicturePoint
            {
                X = width,
                Y = measurableAreaCornerPoint.Y
            });
            picturePoints.Add(new PicturePoint
            {
                X = width,
                Y = height
            });
            picturePoints.Add(new PicturePoint
            {
                X = 0,
                Y = height
            });

            unmeasurableArea.Vertices = picturePoints;
            // Wrapping the polygon in the DrawingUnmeasurableSceneArea type lets
            // SetUnmeasurableAreaVisibility find it again by type.
            DrawingUnmeasurableSceneArea drawingUnmeasurableSceneArea = new DrawingUnmeasurableSceneArea(unmeasurableArea);

            DrawingElements.Add(drawingUnmeasurableSceneArea);

            NotifyLayerChanged();
        }

        public void ResetMeasureableAreaCornerPoint()
        {
            // Removes every element, not just the overlay, so scene lines stay hidden until the
            // next Update.
            DrawingElements.Clear();
            NotifyLayerChanged();
        }

        /// <summary>
        /// Only VisibilityStates.Visible shows the overlay; every other state hides it. Does nothing
        /// while no overlay exists.
        /// </summary>
        public void SetUnmeasurableAreaVisibility(VisibilityStates states)
        {
            // Only the first overlay found is changed.
            DrawingUnmeasurableSceneArea unmeasurableSceneArea = DrawingElements.GetElements<DrawingUnmeasurableSceneArea>().FirstOrDefault();
            if (unmeasurableSceneArea != null)
            {
                if (states == VisibilityStates.Visible)
                {
                    UpdateVisibility(unmeasurableSceneArea, true);
                }
                else
                {
                    UpdateVisibility(unmeasurableSceneArea, false);
                }
            }
        }

        public void ClearSelection()
        {
            DrawingElements.ClearSelection();
        }

        public void UpdateSelection(string[] ids)
        {
            DrawingElements.ClearSelection();
            DrawingScenePoint point = FindClosestPoint<DrawingScenePoint>(ids);
            if (point != null)
            {
                point.Highlighted = true;

                // The direct cast expects the point's root element to be a DrawingSceneLine.
                DrawingSceneLine line = (DrawingSceneLine) DrawingElements.GetRootElement(point.Id);
                line.Highlighted = true;
            }
            else
            {
                DrawingSceneLine line = FindClosestPoint<DrawingSceneLine>(ids);
                if (line != null)
                {
                    line.Highlighted = true;
                }
            }
        }

        /// <summary>
        /// Returns the first element, in ids order, that exists and is of type TElement. It returns
        /// null when nothing matches or ids is empty.
        /// </summary>
        private TElement FindClosestPoint<TElement>(string[] ids) where TElement : DrawingElement
        {
            foreach (string id in ids)
            {
                TElement element = DrawingElements.GetElement(id) as TElement;
                if (element != null)
                {
                    return element;
                }
            }

            return default(TElement);
        }

        /// <summary>
        /// True only when exactly one point is selected; none or several give false, and selected
        /// lines are not counted.
        /// </summary>
        public bool IsSelectionValid()
        {
            IList<DrawingScenePoint> selectedPoints = DrawingElements.GetSelected<DrawingScenePoint>();
            return selectedPoints.Count == 1;
        }

        public override void SetLabelLengthThreshold(double zoom)
        {
            // The base call runs first, so the checks below see any thresholds it updates for this
            // zoom.
            base.SetLabelLengthThreshold(zoom);

            // Re-evaluates every label already in the collection and passes over elements of other
            // types.
            foreach (DrawingElement element in DrawingElements)
            {
                DrawingSceneLineLabel sceneLineLabel = element as DrawingSceneLineLabel;
                DrawingSceneAreaLineLabel areaLineLabel = element as DrawingSceneAreaLineLabel;
                DrawingSceneAreaLabel areaLabel = element as DrawingSceneAreaLabel;
                if (sceneLineLabel != null)
                {
                    bool visible = ShouldBeVisible(sceneLineLabel);
                    UpdateVisibility(sceneLineLabel, visible);
                }

                if (areaLineLabel != null)
                {
                    bool visible = ShouldBeVisible(areaLineLabel);
                    UpdateVisibility(areaLineLabel, visible);
                }

                if (areaLabel != null)
                {
                    bool visible = ShouldBeVisible(areaLabel);
                    UpdateVisibility(areaLabel, visible);
                }
            }
        }

        /// <summary>
        /// Grows the box by the world Position of each of the area's vertices.
        /// </summary>
        public Box2D GetBoundingBox(DrawingSceneArea area)
        {
            Box2D box = new Box2D();
            foreach (DrawingScenePoint point in area.Vertices)
            {
                box.AddPoint(Convert(point));
            }

            return box;
        }

        private Core.DistoMath.Point2D Convert(DrawingScenePoint point)
        {
            World2DPoint position = point.Position;
            return new Core.DistoMath.Point2D(position.X, position.Y);
        }

        /// <summary>
        /// A line with a measured length needs more than twice the line threshold; a line without
        /// one needs more than the threshold itself. Example: with a threshold of 40, a length of
        /// 60 shows the label only when nothing was measured.
        /// </summary>
        private bool ShouldBeVisible(DrawingSceneLineLabel label)
        {
            SceneLine line = label.Line.SceneLine;

            if (line.MeasuredLength > 0)
            {
                return GetLineLength(line) > LabelLengthTresholdLine * 2;
            }

            return GetLineLength(line) > LabelLengthTresholdLine;
        }

        /// <summary>
        /// Both the height and the width of the area's bounding box must be strictly greater than
        /// their thresholds; a size equal to its threshold hides the label.
        /// </summary>
        private bool ShouldBeVisible(DrawingSceneAreaLabel label)
        {
            var box = GetBoundingBox(label.Area);
            return box.Height > LabelLengthTresholdAreaHeight && box.Width > LabelLengthTresholdAreaWidth;
        }

        /// <summary>
        /// Same rule as for scene line labels, but the length comes from the area line's world
        /// positions.
        /// </summary>
        private bool ShouldBeVisible(DrawingSceneAreaLineLabel label)
        {
            DrawingAreaLine areaLine = label.AreaLine;

            if (areaLine.MeasuredLength > 0)
            {
                return GetLineLength(areaLine) > LabelLengthTresholdLine * 2;
            }

            return GetLineLength(areaLine) > LabelLengthTresholdLine;
        }

        /// <summary>
        /// Length of the vector from the start point's world position to the end point's.
        /// </summary>
        private double GetLineLength(DrawingAreaLine line)
        {
            World2DPoint startPoint = line.StartPoint.Position;
            World2DPoint endPoint = line.EndPoint.Position;

            Core.DistoMath.Point2D start = new Core.DistoMath.Point2D(startPoint.X, startPoint.Y);
            Core.DistoMath.Point2D end = new Core.DistoMath.Point2D(endPoint.X, endPoint.Y);

            Core.DistoMath.Vector2D v = new Core.DistoMath.Vector2D(start, end);
            return v.Length;
        }

        /// <summary>
        /// Measured between the SceneLine's own picture points, not the drawing positions, so the
        /// result is in picture coordinates.
        /// </summary>
        private double GetLineLength(SceneLine line)
        {
            PicturePoint startPoint = line.StartPoint;
            PicturePoint endPoint = line.EndPoint;
            Core.DistoMath.Vector2D v = new Core.DistoMath.Vector2D(
                new Core.DistoMath.Point2D(startPoint.X, startPoint.Y), new Core.DistoMath.Point2D(endPoint.X, endPoint.Y));
            return v.Length;
        }
    }
}
