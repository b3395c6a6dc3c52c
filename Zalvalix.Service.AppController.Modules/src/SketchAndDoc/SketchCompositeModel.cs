/*
 * Holds one SketchFeatureLayerModel created in the constructor and never replaced. GetLineForId
 * looks an element up by id in that layer's Elements collection.
 */
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchCompositeModel
    {       
        private SketchFeatureLayerModel _featureModel;

        public SketchCompositeModel()
        {
            _featureModel = new SketchFeatureLayerModel();
        }

        public SketchFeatureLayerModel FeatureModel => _featureModel;

        public DrawingElement GetLineForId(string id)
        {
            return _featureModel.Elements.GetElement(id);
        }
    }
}
