/*
 * Holds a sketch polygon and a sketch line as reference data; both are set once in the constructor
 * and exposed read-only.
 */
using Zalvalix.Service.AppController.Modules.Disto;
using Zalvalix.Service.SketchAndDoc.Drawing;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class JarvisSketchRoomHeightReference : ReferenceDataContainer
    {
        private readonly DrawingSketchPolygon _polygon;
        private readonly DrawingSketchLine _line;

        public JarvisSketchRoomHeightReference(DrawingSketchPolygon polygon, DrawingSketchLine line)
        {
            _polygon = polygon;
            _line = line;
        }

        public DrawingSketchPolygon Polygon => _polygon;

        public DrawingSketchLine Line => _line;
    }
}
