/*
 * View model carrying the drawing sketch layer that Sketch3DCompositeWindow.SetViewModel hands to
 * its edit layer, which also sets the camera's bounding box from it.
 */
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class Sketch3DCompositeViewModel : CompositeViewModel
    {

        #region Fields

        private readonly DrawingSketchLayer _sketchLayer;

        #endregion Fields

        public Sketch3DCompositeViewModel(DrawingSketchLayer sketchLayer) 
        {
            _sketchLayer = sketchLayer;
        }

        public DrawingSketchLayer SketchLayer => _sketchLayer;

    }
}
