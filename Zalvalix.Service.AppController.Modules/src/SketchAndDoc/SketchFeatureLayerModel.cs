/*
 * Holds a single ElementCollection created in the constructor, and Elements always returns that
 * same instance.
 */
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchFeatureLayerModel
    {
        private readonly ElementCollection _elements;

        public ElementCollection Elements
        {
            get
            {
                return _elements;
            }
        }

        public SketchFeatureLayerModel()
        {
            _elements = new ElementCollection();
        }
    }
  
}
