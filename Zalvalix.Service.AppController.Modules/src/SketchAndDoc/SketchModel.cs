/*
 * Owns the composite model and the style provider for a sketch. Both are created once and exposed
 * read-only.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchModel
    {
        protected readonly SketchCompositeModel _compositeModel;
        protected readonly SketchStyleProvider _styleProvider;

        public SketchCompositeModel CompositeModel
        {
            get
            {
                return _compositeModel;
            }
        }

        public SketchStyleProvider StyleProvider
        {
            get
            {
                return _styleProvider;
            }
        }

        public SketchModel()
        {
            _compositeModel = new SketchCompositeModel();
            _styleProvider = new SketchStyleProvider();

            // Passes the provider a default line style (colour 0, thickness 0, no end decorations)
            // during construction. The returned id is discarded, so the call is made only for its
            // effect on the provider.
            _styleProvider.GetLineStyleId(new DrawingSketchLineStyle() { IsDefaultStyle = true, LineColor = 0, LineThickness = 0, StartLineStyle = LineEndStyle.None, EndLineStyle = LineEndStyle.None});
        }
    }
}
