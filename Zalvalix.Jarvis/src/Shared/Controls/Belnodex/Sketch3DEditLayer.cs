using System;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    /// <summary>
    /// Feature layer that mirrors a drawing sketch layer. On Initialize, and on each content change
    /// once configured, it removes all drawn objects and redraws every element of the sketch.
    /// DisplayObject filters the elements: it skips selected ones, draws only visible lines and
    /// points that have an id and geometry, and draws only visible closed polygons that have an id.
    /// SetLayer must run before SetupBinding, since binding subscribes only when Layer is set.
    /// </summary>
    public class Sketch3DEditLayer : Sketch3DFeatureLayer
    {
        #region Methods

        public Sketch3DEditLayer(ICommandExecutor executor, int compositeId, int layerId, CameraModel camera, int priority)
            : base(executor, compositeId, layerId, camera, priority)
        {
        }

        public override void Initialize()
        {
            // Draws without checking InitDone, unlike the change handler.
            DisplayLayer();
        }

        public override void SetupBinding()
        {          
            // Base bindings are set up first, and ReleaseBinding also calls its base first.
            base.SetupBinding();

            if (Layer != null)
            {
                Layer.LayerContentChanged += OnLayerChanged;
            }
        }

        public override void ReleaseBinding()
        {
            base.ReleaseBinding();

            if (Layer != null)
            {
                Layer.LayerContentChanged -= OnLayerChanged;
            }
        }

        public void SetLayer(DrawingSketchLayer sketchLayer)
        {
            Layer = sketchLayer;
            // The camera bounds follow the sketch, so each new sketch refits the view.
            Camera.SetBoundingBox(sketchLayer.GetPaddedBoundingBox3D(false));
        }

        protected override void DisplayObject(DrawingElement element, DisplayOptions layerDisplayOptions)
        {
            // Selected elements are left out of this layer's drawing.
            if (element.Selected)
                return;

            // Checks run in order line, point, polygon, and the first match returns; elements of
            // any other type are not drawn.
            if (element is DrawingSketchLine3D drawingLine && drawingLine.Id != null && drawingLine.IsVisible && !(drawingLine.SketchLine is null))
            {
                DisplayLine(drawingLine);
                return;
            }

            if (element is DrawingSketchPoint3D drawingPoint && drawingPoint.Id != null && drawingPoint.IsVisible && !(drawingPoint.SketchPoint is null))
            {
                DisplayPoint(drawingPoint);
                return;
            }

            // Unlike lines and points, polygons also need a closed outline to be drawn.
            if (element is DrawingSketchPolygon3D drawingPolygon && drawingPolygon.Id != null && drawingPolygon.IsVisible && drawingPolygon.Polygon.IsClosed)
            {
                DisplayPolygonArea(drawingPolygon);
            }
        }

        private void OnLayerChanged(object sender, EventArgs e)
        {
            // Changes arriving before Configure sets InitDone are ignored.
            if (InitDone)
                DisplayLayer();
        }

        private void DisplayLayer()
        {
            if (!(Layer is null))
            {
                // Every dynamic feature and LastAddedIds are cleared first, so each change
                // produces a full repaint instead of adding duplicates.
                RemoveAllObjects();
                DisplayObjects(Layer.Elements, Layer.DisplayOptions);
            }
        }

        #endregion
    }
}
