/*
 * Builds a wireframe for a polygon, currently always a new empty list of lines.
 */
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.SketchAndDoc
{
    class SolidFactory
    {
        public static IList<SketchLine> GetWireframe(SketchPolygon polygon)
        {
            IList<SketchLine> wireframe = new List<SketchLine>();

            return wireframe;
        }
    }
}
