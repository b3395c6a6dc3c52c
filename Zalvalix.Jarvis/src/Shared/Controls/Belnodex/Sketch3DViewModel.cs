/*
 * Holds the sketch model and style provider behind a 3D sketch view. SetModel has to run first: it
 * stores both values and builds a Sketch3DCompositeViewModel from the model's Sketch layer, which
 * the other members then expose.
 */
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class Sketch3DViewModel : ViewModelBase
    {
        private Sketch3DCompositeViewModel _compositeViewModel;
        private SketchStyleProvider _styleProvider;
        private DrawingSketchModel _model;

        public Sketch3DCompositeViewModel CompositeViewModel
        {
            get { return _compositeViewModel; }
        }


        public SketchStyleProvider StyleProvider
        {
            get { return _styleProvider; }
        }
        /// <summary>
        /// Looks the layer up on the model at every access instead of caching it, so _model must
        /// already be set.
        /// </summary>
        public DrawingSketchLayer SketchLayer
        {
            get { return _model.GetLayer(EDesignSketchLayer.Sketch); }
        }

        public void SetModel(DrawingSketchModel sketchModel, SketchStyleProvider styleProvider)
        {
            _model = sketchModel;
            _styleProvider = styleProvider;
            // Built from SketchLayer, which reads _model, so the assignment above has to come
            // first.
            _compositeViewModel = new Sketch3DCompositeViewModel(SketchLayer);
        }
    }
}
