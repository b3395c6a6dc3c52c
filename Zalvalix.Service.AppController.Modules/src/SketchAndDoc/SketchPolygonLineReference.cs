/*
 * Holds an immutable pair of indices, one for a polygon and one for a line within it, as reference
 * data; both values are fixed by the constructor and only read afterwards.
 */
using Zalvalix.Service.AppController.Modules.Disto;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchPolygonLineReference : ReferenceDataContainer
    {
        private readonly int _polygonIndex;
        private readonly int _polygonLineIndex;

        public SketchPolygonLineReference(int polygonIndex, int lineIndex)
        {
            _polygonIndex = polygonIndex;
            _polygonLineIndex = lineIndex;
        }

        public int PolygonIndex
        {
            get { return _polygonIndex; }
        }

        public int PolygonLineIndex
        {
            get { return _polygonLineIndex; }
        }
    }
}
