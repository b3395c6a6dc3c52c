/*
 * Exposes one style provider created in the constructor. The constructor registers a default line
 * style (colour 0, thickness 0, no line-end markers) by requesting its id and discards the
 * returned id.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class DocumentModel
    {
        protected readonly SketchStyleProvider _styleProvider;
        public SketchStyleProvider StyleProvider
        {
            get
            {
                return _styleProvider;
            }
        }

        public DocumentModel()
        {
            _styleProvider = new SketchStyleProvider();
            _styleProvider.GetLineStyleId(new DrawingSketchLineStyle { IsDefaultStyle = true, LineColor = 0, LineThickness = 0, StartLineStyle = LineEndStyle.None, EndLineStyle = LineEndStyle.None });
        }
    }
}
