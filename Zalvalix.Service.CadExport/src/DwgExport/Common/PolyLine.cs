/*
 * Holds an ordered list of 3D vertices for one polyline drawing.
 */
using System.Collections.Generic;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Service.CadExport.DwgExport.Common
{
    public class PolyLine
    {
        public IList<Point3D> Vertices { get; }

        /// <summary>
        /// The list is stored by reference, so changes made to its points through Vertices reach
        /// the caller's points too.
        /// </summary>
        public PolyLine(IList<Point3D> vertices)
        {
            Vertices = vertices;
        }
    }
}
