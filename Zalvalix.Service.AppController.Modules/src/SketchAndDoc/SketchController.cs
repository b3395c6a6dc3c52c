/*
 * Turns sketch UI actions into calls on a SketchDrawController that it creates with itself as
 * owner. The line, area and wall-opening buttons choose whether to finish the current drawing,
 * start a new one, or do both, from the draw controller's builder-state flags. View bounds come
 * from the active layer's padded 2D bounding box. Relocation state decides whether the sliding
 * factor is applied to that box.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.Service.P2P;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchController : ISketchController
    {
        private readonly IRelocation _relocation;
        private readonly ISketchDrawController _sketchDrawController;

        public event EventHandler ViewBoundsChanged;
        public event EventHandler ShowWallOpeningDialog;

        public SketchController(DataContext dataContext, DrawingSketchModel drawingSketchModel, ISketchService sketchService, IRelocation relocation)
        {
            _relocation = relocation;
            // Passes this as a back reference, so the draw controller can reach this instance's
            // public members such as NotifyViewBoundsChanged.
            _sketchDrawController = new SketchDrawController(dataContext, sketchService, drawingSketchModel, this);
        }

        public void Initialize()
        {
            _sketchDrawController.Initalize();            
        }

        public ISketchDrawController SketchDrawController => _sketchDrawController;
        
        public ViewArea CalculateViewBounds()
        {
            // The padded box uses the sliding factor when either the relocation function or the
            // secure-point function is selected.
            var applySlidingFactor = _relocation.RelocationFunctionSelected || _relocation.SecurePointFunctionSelected;

            var boundingBox = _sketchDrawController.ActiveLayer.GetPaddedBoundingBox2D(applySlidingFactor);
            return new ViewArea(boundingBox.MinX, boundingBox.MaxX, boundingBox.MinY, boundingBox.MaxY);
        }

        public void HandleMeasurement(double measuredLength)
        {            
            _sketchDrawController.HandleLineMeasurement(measuredLength);            
        }

        public void HandleMeasurement(SketchPolygon polygon, SketchLine selectedLine, double measurement)
        {
            _sketchDrawController.HandleLineMeasurement(polygon, selectedLine, measurement);
        }

        public void NotifyViewBoundsChanged()
        {
            ViewBoundsChanged?.Invoke(this, EventArgs.Empty);
        }    

        public void Undo()
        {
            _sketchDrawController.Undo(false);
        }

        public void HandleRoomHeightMeasurement(SketchPolygon sketchPolygon, double height)
        {
            _sketchDrawController.AddRoomHeight(sketchPolygon, height);
        }

        /// <summary>
        /// The memento's builder is made active first so the distance is applied to it. The dialog
        /// event then follows for every measurement type except WallOpeningStart and
        /// WallOpeningEnd.
        /// </summary>
        public void HandleWallOpeningMeasurement(WallOpeningBuilderMemento memento, EMeasurementType measurementType, double distance)
        {
            _sketchDrawController.SetActiveWallOpeningBuilder(memento);
            _sketchDrawController.HandleWallOpeningMeasurementInput(distance, measurementType);

            if (measurementType != EMeasurementType.WallOpeningStart && measurementType != EMeasurementType.WallOpeningEnd)
            {
                NotifyShowWallOpeningDialog();
            }
        }

        private bool IsLineBuilderActive()
        {
            // A polygon builder counts as a line builder only when it is not also an area polygon
            // builder.
            return _sketchDrawController.IsPolygonBuilderActive && !_sketchDrawController.IsAreaPolyBuilderActive;
        }

        public void HandleLineButton()
        {
            // The negated pair reduces to "a point builder or wall-opening builder is active". For
            // example, with the wall-opening builder active the first branch runs: the current
            // work is finished and a new polygon is started.
            if(        !(!_sketchDrawController.IsPolygonPointBuilderActive && !_sketchDrawController.IsWallOpeningBuilderActive) 
                    || _sketchDrawController.IsAreaPolyBuilderActive)
            {
                _sketchDrawController.Done();
                _sketchDrawController.DrawPolygon();
            }
            else if (IsLineBuilderActive() || _sketchDrawController.IsDoneSelectable)
            {
                _sketchDrawController.Done();
            }
            else if (!_sketchDrawController.IsAnyBuilderActive)
            {
                _sketchDrawController.DrawPolygon();                
            }
        }

        public void HandleAreaButton()
        {
            // Mirrors HandleLineButton with roles swapped: an active line builder, point builder
            // or wall-opening builder is finished and an area is started.
            if (!(!_sketchDrawController.IsPolygonPointBuilderActive && !_sketchDrawController.IsWallOpeningBuilderActive) || IsLineBuilderActive())
            {
                _sketchDrawController.Done();
                _sketchDrawController.DrawArea();
            }
            else if (_sketchDrawController.IsAreaPolyBuilderActive || _sketchDrawController.IsDoneSelectable)
            {
                _sketchDrawController.Done();
            }
            else if (!_sketchDrawController.IsAnyBuilderActive)
            {
                _sketchDrawController.DrawArea();                
            }
        }

        /// <summary>
        /// Acts as a toggle: a press while a wall opening is being built cancels it, otherwise a
        /// new one is started.
        /// </summary>
        public void HandleWallOpeningButton()
        {
            if (_sketchDrawController.IsWallOpeningBuilderActive)
            {
                _sketchDrawController.Cancel();
            }
            else
            {
                _sketchDrawController.AddWallOpening();
            }
        }

        private void NotifyShowWallOpeningDialog()
        {
            if (ShowWallOpeningDialog != null)
            {
                 ShowWallOpeningDialog(this, EventArgs.Empty);
             }
        }
    }
}
