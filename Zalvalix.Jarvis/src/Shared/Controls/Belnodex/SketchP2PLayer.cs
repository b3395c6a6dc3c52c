/*
 * Draws a sketch drawing layer onto the map and redraws it fully whenever its content changes.
 * SetLayer and SetController must be called before binding and display. SetupBinding subscribes
 * only if a layer is set, and DisplayObject reads the controller. In secure-point or relocation
 * mode, visible secure points and their labels are drawn here as circles and text. Every other
 * element goes to the base drawing.
 */
using System;
using Telrenex.Api.Service;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Camera;
using Zalvalix.Service.P2P;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchP2PLayer : SketchFeatureLayer
    {
        protected DrawingSketchLayer Layer;
        private IP2PController _p2PController;

        public SketchP2PLayer(ICommandExecutor executor, int compositeId, int layerId, CameraModel camera, int priority)
            : base(executor, compositeId, layerId, camera, false, true, priority)
        {
        }

        /// <summary>
        /// Binding is skipped when no layer was set, so SetLayer has to come first or content
        /// changes are never heard.
        /// </summary>
        public override void SetupBinding()
        {
            if (null != Layer)
            {
                Layer.LayerContentChanged += OnLayerChanged;
                Layer.ElementVisibiltyChanged += OnElementVisibilityChanged;
            }
        }
        
        public override void ReleaseBinding()
        {
            if (null != Layer)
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

        public virtual DrawingSketchLayer GetLayer()
        {
            return Layer;
        }

        public void SetController(IP2PController p2PController)
        {
            _p2PController = p2PController;
        }

        /// <summary>
        /// Only the visible secure points and labels that have an id are drawn here in these modes.
        /// Anything else, including hidden ones, falls through to the base drawing.
        /// </summary>
        protected override void DisplayObject(DrawingElement element, bool isSketchScaled, DisplayOptions options)
        {
            if (_p2PController.SecurePointFunctionSelected || _p2PController.RelocationFunctionSelected)
            {
                var securePoint = element as DrawingSecurePoint;
                if (securePoint?.Id != null && securePoint.IsVisible)
                {
                    AddSecurePoint(securePoint);
                    return;
                }
                var securePointLabel = element as DrawingSecurePointLabel;
                if (securePointLabel?.Id != null && securePointLabel.IsVisible)
                {
                    AddSecurePointLabel(securePointLabel);
                    return;
                }
            }
            
            base.DisplayObject(element, isSketchScaled, options);
        }

        private void OnLayerChanged(object sender, EventArgs e)
        {
            // Changes before initialisation are ignored, because Initialize draws the whole layer
            // anyway.
            if (InitDone)
            {
                DisplayLayer();
            }
        }

        /// <summary>
        /// Redraws everything: clearing first stops objects from being duplicated on each change.
        /// </summary>
        private void DisplayLayer()
        {
            RemoveAllObjects();
            DisplayObjects(Layer.Elements, Layer.IsScaled, Layer.DisplayOptions);
        }

        private void OnElementVisibilityChanged(object sender, ElementVisibiltyChangedEventArgs eventArgs)
        {     
            ChangeVisibility(eventArgs.Element);
        }

        private void AddSecurePoint(DrawingSecurePoint securePoint)
        {
            // The circle sits at the point's position, with 0 passed as the second argument, at
            // the line depth offset.
            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildCircle(securePoint.Position, 0d, securePoint.Id, LineZOffset));       
        }
        
        private void AddSecurePointLabel(DrawingSecurePointLabel securePointLabel)
        {
            // The label is anchored bottom-left at its secure point's position, at the text depth
            // offset.
            BulkObjectsSender.AddObject(FeatureObjectFactory.BuildTextTexture(securePointLabel.SecurePoint.Position, 0d, securePointLabel.Text, securePointLabel.Id, ETextAlignment.BottomLeft, TextZOffset));
        }
    }
}
