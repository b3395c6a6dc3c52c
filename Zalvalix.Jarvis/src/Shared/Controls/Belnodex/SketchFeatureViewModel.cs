/*
 * Holds a SketchFeatureLayerModel for the view, exposing it read-only through Model. SetupBinding
 * and ReleaseBinding are empty, so nothing is subscribed here.
 */
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class SketchFeatureViewModel : ViewModelBase
    {
        private readonly SketchFeatureLayerModel _featureModel;

        public SketchFeatureLayerModel Model
        {
            get
            {
                return _featureModel;
            }
        }

        public SketchFeatureViewModel(SketchFeatureLayerModel featureModel)
        {
            _featureModel = featureModel;
        }

        public void SetupBinding() { }
        public void ReleaseBinding() { }
    }
}
