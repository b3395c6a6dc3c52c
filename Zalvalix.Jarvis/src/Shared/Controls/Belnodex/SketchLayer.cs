/*
 * Draws a DrawingSketchLayer through SketchFeatureLayer, redrawing every element when the layer's
 * content changes and passing single-element visibility changes on. SetLayer has to come before
 * SetupBinding, because binding subscribes only to a non-null Layer. ReleaseBinding must see the
 * same Layer to unsubscribe.
 */
using System;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchLayer: SketchFeatureLayer
    {
        protected DrawingSketchLayer Layer;

        public SketchLayer(ICommandExecutor executor, int compositeId, int layerId, CameraModel camera, bool showSelected, bool displayText, int priority) 
            : base(executor, compositeId, layerId, camera, showSelected, displayText, priority)
        {
        }

        public override void SetupBinding()
        {
            if (Layer != null)
            {
                Layer.LayerContentChanged += OnLayerChanged;
                Layer.ElementVisibiltyChanged += OnElementVisibilityChanged;
            }
        }

        public override void ReleaseBinding()
        {
            if (Layer != null)
            {
                Layer.LayerContentChanged -= OnLayerChanged;
                Layer.ElementVisibiltyChanged -= OnElementVisibilityChanged;
            }
        }

        public override void Initialize()
        {
            DisplayLayer();
        }

        public virtual void SetLayer(DrawingSketchLayer layer)
        {
            Layer = layer;
        }

        private void OnLayerChanged(object sender, EventArgs e)
        {
            // Content changes that arrive before initialization has finished are ignored.
            // Initialize then draws the current state.
            if (InitDone)
            {
                DisplayLayer();
            }
        }

        protected virtual void DisplayLayer()
        {
                ClearAndDisplayObjects();
        }

        private void OnElementVisibilityChanged(object sender, ElementVisibiltyChangedEventArgs eventArgs)
        {
            ChangeVisibility(eventArgs.Element);
        }

        /// <summary>
        /// Everything is removed before redrawing, so elements deleted from the layer disappear.
        /// Layer must be set, because its Elements, IsScaled and DisplayOptions are read here.
        /// </summary>
        private void ClearAndDisplayObjects()
        {
            RemoveAllObjects();
            DisplayObjects(Layer.Elements, Layer.IsScaled, Layer.DisplayOptions);
        }
    }
}
