/*
 * Draws the elements of the sketch's active builder into a layer and keeps them in step while the
 * user edits. A SketchEditViewModel passed in through SetBuilder supplies three things: the
 * builder, the line layer's display options and the draw controller whose events drive updates.
 * ElementChanged clears the layer and draws the builder's elements again. PositionChanged only
 * repositions entries by id, creating crosshair lines and wall-opening outlines the first time
 * they appear. Both handlers do nothing until the base class reports InitDone, and SetBuilder must
 * be called before Initialize or SetupBinding, which read the view model.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture.Builder;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchEditLayer : SketchFeatureLayer
    {
        /// <summary>
        /// Set only by SetBuilder and null until then.
        /// </summary>
        private SketchEditViewModel _viewModel;

        public SketchEditLayer(ICommandExecutor executor, int compositeId, int layerId, CameraModel camera, int priority)
            : base(executor, compositeId, layerId, camera, true, false, priority)
        {
            // Z offset passed to every CreateLine call this layer makes for the lines it creates
            // itself.
            LineZOffset = 10.0d;
        }

        public override void Initialize()
        {
            DisplayLayer();
        }

        public override void SetupBinding()
        {
            // Handlers are attached only when the view model has a line layer; ReleaseBinding
            // repeats the same test, so detach stays paired with attach for the same view model.
            if (_viewModel.LineLayer != null)
            {
                _viewModel.SketchController.SketchDrawController.ElementChanged += OnElementChanged;
                _viewModel.SketchController.SketchDrawController.PositionChanged += OnPositionChanged;
            }
        }

        public override void ReleaseBinding()
        {
            if (_viewModel.LineLayer != null)
            {
                _viewModel.SketchController.SketchDrawController.ElementChanged -= OnElementChanged;
                _viewModel.SketchController.SketchDrawController.PositionChanged -= OnPositionChanged;
            }
        }

        /// <summary>
        /// Must run before Initialize, SetupBinding or ReleaseBinding, since each of them reads
        /// _viewModel without a null check.
        /// </summary>
        internal void SetBuilder(SketchEditViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        private void OnElementChanged(object sender, System.EventArgs e)
        {
            if (InitDone)
            {
                // An element change rebuilds the whole layer instead of moving existing entries.
                DisplayLayer();
            }
        }

        private void OnPositionChanged(object sender, System.EventArgs e)
        {
            if (InitDone)
            {
                // Any exception from MovePoints is caught and discarded, so it never reaches the
                // code raising PositionChanged; entries already moved in this pass keep their new
                // positions.
                try
                {
                    MovePoints();
                }
                catch (System.Exception)
                {
                }
            }
        }

        private void MovePoints()
        {
            if (_viewModel.ActiveBuilder != null)
            {

                IEnumerable<DrawingElement> elementsToMove;
                if (_viewModel.ActiveBuilder is SketchPolygonBuilder polygonBuilder)
                {
                    // ToList returns a new List, so the cast below succeeds, and AddRange extends
                    // only this copy, not the builder's own collection.
                    elementsToMove = polygonBuilder.GetElementsToMove().ToList();
                    ((List<DrawingElement>)elementsToMove).AddRange(polygonBuilder.AdditionalElements);
                }
                else if (_viewModel.ActiveBuilder is SketchPolygonPointBuilder polygonPointBuilder)
                {
                    elementsToMove = polygonPointBuilder.GetElementsToMove().ToList();
                    ((List<DrawingElement>)elementsToMove).AddRange(polygonPointBuilder.AdditionalElements);
                }
                else
                {
                    // Builders other than the two polygon kinds move all of their elements.
                    elementsToMove = _viewModel.ActiveBuilder.Elements.ToList();
                }
                foreach (DrawingElement element in elementsToMove)
                {
                    // Each element is tried against six types; the first branch whose cast
                    // succeeds with a non-null Id handles it, and any other element is skipped.
                    var sketchLine = element as DrawingSketchLine;
                    var crosshairLine = element as DrawingCrosshairLine;
                    var sketchPoint = element as DrawingSketchPoint;
                    var wallOpening = element as DrawingSketchWallOpening;
                    var sketchLabel = element as DrawingSketchLabel;
                    var sketchMarker = element as DrawingSketchMarker;

                    // Sketch lines and points are never created here; hidden ones are left as they
                    // are, visible ones get index 0 (start) and index 1 (end) repositioned.
                    if (sketchLine?.Id != null)
                    {
                        if (sketchLine.IsVisible)
                        {
                            MovePointPosition(sketchLine.StartPoint.Position, sketchLine.Id, 0);
                            MovePointPosition(sketchLine.EndPoint.Position, sketchLine.Id, 1);
                        }
                    }
                    else if (crosshairLine?.Id != null)
                    {
                        // A crosshair line missing from LastAddedIds is created at its current
                        // positions in this pass and moved on later passes.
                        if (!LastAddedIds.Contains(crosshairLine.Id))
                        {
                            AddCrosshairLine(crosshairLine);
                        }
                        else
                        {
                            MovePointPosition(crosshairLine.StartPoint.Position, crosshairLine.Id, 0);
                            MovePointPosition(crosshairLine.EndPoint.Position, crosshairLine.Id, 1);
                        }
                    }
                    else if (sketchPoint?.Id != null)
                    {
                        if (sketchPoint.IsVisible)
                        {
                            MovePointPosition(sketchPoint.Position, sketchPoint.Id, 0);
                        }
                    }
                    else if (wallOpening?.Id != null)
                    {
                        // The "_0" segment acts as the marker that the whole outline was created,
                        // because the Add methods record it together with all sibling ids.
                        if (!LastAddedIds.Contains(wallOpening.Id + "_0"))
                        {
                            if (wallOpening.WallOpeningType == WallOpeningType.Door)
                            {
                                AddMoveDoorOpening(wallOpening);
                            }
                            else
                            {
                                AddMoveWallOpening(wallOpening);
                            }
                        }

                        // Door outlines are recomputed and moved on every pass, so a door created
                        // just above is immediately set to the same points again.
                        if (wallOpening.WallOpeningType == WallOpeningType.Door)
                        {
                            DoorOpeningVertices doorVertices = SketchLineCalculationHelper.CalculateDoorOpening(wallOpening);
                            MovePointPosition(doorVertices.CommonVertice, wallOpening.Id + "_0", 0);
                            MovePointPosition(doorVertices.ParallelVertice, wallOpening.Id + "_0", 1);
                            MovePointPosition(doorVertices.CommonVertice, wallOpening.Id + "_1", 0);
                            MovePointPosition(doorVertices.OrthogonalVertice, wallOpening.Id + "_1", 1);

                            // n arc points give n-1 segments with ids "_a_1" to "_a_(n-1)"; for
                            // example, 5 points give "_a_1" to "_a_4", the same ids
                            // AddMoveDoorOpening created. Index 0 is read directly, so the list
                            // must not be empty.
                            List<World2DPoint> arcPoints = DrawCalculationHelper.CalculateWallOpeningArcPoints(doorVertices.OrthogonalVertice, doorVertices.ParallelVertice, doorVertices.CommonVertice, LineLength);
                            World2DPoint lastPoint = arcPoints[0];

                            for (int i = 1; i < arcPoints.Count; i++)
                            {
                                World2DPoint point = arcPoints[i];
                                MovePointPosition(lastPoint, wallOpening.Id + "_a_" + i, 0);
                                MovePointPosition(point, wallOpening.Id + "_a_" + i, 1);

                                lastPoint = point;
                            }
                        }
                        else
                        {
                            World2DPoint[] vertices;
                            if (wallOpening.WallOpeningType == WallOpeningType.Window)
                            {
                                vertices = SketchLineCalculationHelper.CalculateWindowVertices(wallOpening);
                            }
                            else
                            {
                                vertices = SketchLineCalculationHelper.CalculateOpeningVertices(wallOpening);
                            }

                            // The modulo closes the outline: with 4 vertices, segment 3 runs from
                            // vertices[3] back to vertices[0], matching the pairs
                            // AddMoveWallOpening used for "_0" to "_3".
                            for (int i = 0; i < vertices.Length; i++)
                            {
                                MovePointPosition(vertices[i], wallOpening.Id + "_" + i, 0);
                                MovePointPosition(vertices[(i + 1) % vertices.Length], wallOpening.Id + "_" + i, 1);
                            }
                        }
                    }
                    else if (sketchLabel?.Id != null)
                    {
                        // Labels are placed by position only.
                        MovePointPosition(sketchLabel.SketchLabelPosition.Position, sketchLabel.Id, 0);
                    }
                    else if (sketchMarker?.Id != null)
                    {
                        // The marker and its label, whose id is the marker id plus "_lbl", are
                        // both placed at the marker position.
                        string labelId = sketchMarker?.Id + "_lbl";
                        MovePointPosition(sketchMarker.MarkerPosition.Position, labelId, 0);
                        MovePointPosition(sketchMarker.MarkerPosition.Position, sketchMarker.Id, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the two door legs from the common vertex and then the arc segments. Each id is
        /// recorded in LastAddedIds so that later MovePoints passes move these lines instead of
        /// creating them again.
        /// </summary>
        private void AddMoveDoorOpening(DrawingSketchWallOpening wallOpening)
        {
            DoorOpeningVertices vertices = SketchLineCalculationHelper.CalculateDoorOpening(wallOpening);
            LayerCommand lineCommand = CommandHelper.CreateLine(vertices.CommonVertice, vertices.ParallelVertice, wallOpening.Id + "_0", LayerId, LineZOffset);
            Executor.ExecuteLayerCommand(lineCommand, CompositeId, false);
            LastAddedIds.Add(wallOpening.Id + "_0");

            lineCommand = CommandHelper.CreateLine(vertices.CommonVertice, vertices.OrthogonalVertice, wallOpening.Id + "_1", LayerId, LineZOffset);
            Executor.ExecuteLayerCommand(lineCommand, CompositeId, false);
            LastAddedIds.Add(wallOpening.Id + "_1");

            List<World2DPoint> arcPoints = DrawCalculationHelper.CalculateWallOpeningArcPoints(vertices.OrthogonalVertice, vertices.ParallelVertice, vertices.CommonVertice, LineLength);
            World2DPoint lastPoint = arcPoints[0];

            for (int i = 1; i < arcPoints.Count; i++)
            {
                World2DPoint point = arcPoints[i];

                lineCommand = CommandHelper.CreateLine(lastPoint, point, wallOpening.Id + "_a_" + i, LayerId, LineZOffset);
                Executor.ExecuteLayerCommand(lineCommand, CompositeId, false);
                LastAddedIds.Add(wallOpening.Id + "_a_" + i);
                lastPoint = point;
            }
        }

        /// <summary>
        /// Creates four segments "_0" to "_3" forming a closed outline by reading indexes 0 to 3 of
        /// the vertex array, so it needs at least four vertices.
        /// </summary>
        private void AddMoveWallOpening(DrawingSketchWallOpening wallOpening)
        {
            World2DPoint[] vertices;
            if (wallOpening.WallOpeningType == WallOpeningType.WallOpening)
            {
                vertices = SketchLineCalculationHelper.CalculateOpeningVertices(wallOpening);
            }
            else
            {
                vertices = SketchLineCalculationHelper.CalculateWindowVertices(wallOpening);
            }

            // Segment k joins vertex k to vertex k+1, with the last one returning to vertex 0.
            LayerCommand lineCommand = CommandHelper.CreateLine(vertices[0], vertices[1], wallOpening.Id + "_0", LayerId, LineZOffset);
            Executor.ExecuteLayerCommand(lineCommand, CompositeId, false);
            LastAddedIds.Add(wallOpening.Id + "_0");

            lineCommand = CommandHelper.CreateLine(vertices[1], vertices[2], wallOpening.Id + "_1", LayerId, LineZOffset);
            Executor.ExecuteLayerCommand(lineCommand, CompositeId, false);
            LastAddedIds.Add(wallOpening.Id + "_1");

            lineCommand = CommandHelper.CreateLine(vertices[2], vertices[3], wallOpening.Id + "_2", LayerId, LineZOffset);
            Executor.ExecuteLayerCommand(lineCommand, CompositeId, false);
            LastAddedIds.Add(wallOpening.Id + "_2");

            lineCommand = CommandHelper.CreateLine(vertices[3], vertices[0], wallOpening.Id + "_3", LayerId, LineZOffset);
            Executor.ExecuteLayerCommand(lineCommand, CompositeId, false);
            LastAddedIds.Add(wallOpening.Id + "_3");
        }

        private void AddCrosshairLine(DrawingCrosshairLine line)
        {
            // Creates the line from the crosshair's current start and end positions and records
            // its id.
            LayerCommand lineCommand = CommandHelper.CreateLine(line.StartPoint.Position, line.EndPoint.Position, line.Id, LayerId, LineZOffset);
            Executor.ExecuteLayerCommand(lineCommand, CompositeId, false);
            LastAddedIds.Add(line.Id);
        }

        private void DisplayLayer()
        {
            OnDisplayLayer();
        }

        private void OnDisplayLayer()
        {
            // The layer is emptied before drawing, so each rebuild starts from no objects.
            RemoveAllObjects();
            DisplayObjects();
        }

        private void DisplayObjects()
        {
            if (_viewModel.ActiveBuilder.Elements != null)
            {
                // Draws the builder's elements using the line layer's display options.
                DisplayObjects(_viewModel.ActiveBuilder.Elements, false, _viewModel.LineLayer.DisplayOptions);
            }
        }
    }
}
