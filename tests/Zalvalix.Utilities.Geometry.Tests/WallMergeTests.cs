using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.References;

namespace Zalvalix.Utilities.Geometry.Tests
{
    public class WallMergeTests
    {
        private static List<WallVertexReference> Room(params double[] xy)
        {
            var room = new List<WallVertexReference>();
            for (var i = 0; i < xy.Length; i += 2)
            {
                room.Add(new WallVertexReference(new World2DPoint(xy[i], xy[i + 1]), new List<IdType> { new IdType(), new IdType() }, EVertexType.Inner));
            }
            return room;
        }

        [Fact]
        public void Dump()
        {
            var s = "";
            foreach (var b in new[] { Room(2, 0, 2, 2, 4, 2, 4, 0), Room(1, 0, 1, 2, 4, 2, 4, 0), Room(1, 1, 1, 3, 3, 3, 3, 1), Room(1, -1, 1, 1, 3, 1, 3, -1) })
            {
                var merger = new WallPolygonVertexMerger(Room(0, 0, 0, 2, 2, 2, 2, 0));
                var ok = merger.AddPolygon(b);
                s += "\n" + ok + ": " + string.Join(" ", merger.CombinedWallVertexPointReferences.Select(p => $"({p.X},{p.Y}):{p.VertexType}"));
            }
            var dir = new Zalvalix.Core.DistoMath.CPolygon2D(new[] { new Zalvalix.Core.DistoMath.Point2D(0, 0), new Zalvalix.Core.DistoMath.Point2D(0, 2), new Zalvalix.Core.DistoMath.Point2D(2, 2), new Zalvalix.Core.DistoMath.Point2D(2, 0) }).GetVerticesDirection();
            Assert.Fail(dir + s);
        }
    }
}
