/*
 * Pairs a document with its sketch and gives a plan-view bounding box that covers the sketch and
 * every place in the document.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.SketchAndDoc
{
    public class SketchDocument
    {
        private readonly Document _document;
        private readonly Sketch _sketch;
        private const double DefaultPadding = 25;
        public SketchDocument(Document document, Sketch sketch)
        {
            _document = document;
            _sketch = sketch;
        }

        public Document Document
        {
            get { return _document; }
        }

        public Sketch Sketch
        {
            get { return _sketch; }
        }

        public Box2D GetBoundingBox2D()
        {
            var result = _sketch.GetBoundingBox2D(false);
            
            // Places widen the box by their X and Y only; with no places, the sketch's own box is
            // returned.
            foreach (var item in Document.Places)
            {
                result.AddPoint(new Point2D(item.Position.X, item.Position.Y));
            }

            return result;
        }
    }
}
