/*
 * Holds a sketch controller and a line layer given at construction, and reads ActiveBuilder from
 * the controller's draw controller on every access instead of caching it.
 */
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchEditViewModel
    {
        private readonly ISketchController _controller;
        private readonly DrawingSketchLayer _lineLayer;

        public SketchEditViewModel(ISketchController controller, DrawingSketchLayer lineLayer)
        {
            _controller = controller;
            _lineLayer = lineLayer;
        }

        public DrawingSketchBuilder ActiveBuilder => _controller.SketchDrawController.ActiveBuilder;
        public ISketchController SketchController => _controller;
        public DrawingSketchLayer LineLayer => _lineLayer;
    }
}
