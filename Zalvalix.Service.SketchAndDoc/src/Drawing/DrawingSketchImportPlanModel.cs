/*
 * Pairs a sketch drawing model with its own image layer. Update first refreshes the sketch
 * geometry and then sizes the layer to the given width and height.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingSketchImportPlanModel
    {
        private readonly DrawingSketchModel _sketchModel;
        private readonly DrawingImageLayer _imageLayer;

        public DrawingSketchImportPlanModel(DrawingSketchModel sketchModel)
        {
            _sketchModel = sketchModel;
            _imageLayer = new DrawingImageLayer();
        }

        public DrawingSketchModel SketchModel => _sketchModel;

        public DrawingImageLayer Layer => _imageLayer;

        public void Update(Sketch sketch, bool isScaled, int width, int height)
        {
            // The third argument is always false on this path.
            _sketchModel.Update(sketch, isScaled, false);
            UpdateImageLayer(width, height);
        }

        public void UpdateImageLayer(int width, int height)
        {
            // Width and height pass through unchanged. The other two arguments are fixed at true
            // and 0.
            Layer.Update(true, width, height, 0);
        }
    }
}
