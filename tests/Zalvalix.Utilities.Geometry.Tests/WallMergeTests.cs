/*
 * Checks WallPolygonVertexMerger. Adding a room that shares a wall joins both outlines into one
 * clockwise outline and labels where the rooms meet by vertex type. Adding an outline with no area
 * returns false and leaves the existing outline, still in its given order, unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Utilities.Geometry.References;

namespace Zalvalix.Utilities.Geometry.Tests
{
    public class WallMergeTests
    {
        /// <summary>
        /// The numbers are read as x,y pairs. Each vertex gets two fresh ids and the Inner vertex
        /// type.
        /// </summary>
        private static List<WallVertexReference> Outline(params double[] xy)
        {
            var outline = new List<WallVertexReference>();
            for (var i = 0; i < xy.Length; i += 2)
            {
                outline.Add(new WallVertexReference(new World2DPoint(xy[i], xy[i + 1]),
                    new List<IdType> { new IdType(), new IdType() }, EVertexType.Inner));
            }
            return outline;
        }

        private static string Text(IEnumerable<WallVertexReference> outline)
        {
            // Each vertex is shown as "(x,y)Type" with at most two decimals, so the expected
            // strings can be compared exactly.
            return string.Join(" ", outline.Select(p => $"({p.X:0.##},{p.Y:0.##}){p.VertexType}"));
        }

        [Fact]
        public void TwoRoomsSharingAWallMergeIntoOneClockwiseOutline()
        {
            // A 2x2 room and a 2x1 room on its right, given counter-clockwise.
            var merger = new WallPolygonVertexMerger(Outline(0, 0, 0, 2, 2, 2, 2, 0));

            // The second room shares the segment from (2,0) to (2,1) with the first room's right
            // wall.
            Assert.True(merger.AddPolygon(Outline(2, 0, 4, 0, 4, 1, 2, 1)));

            // The step where the rooms meet is an inside corner; the shared wall's foot lies on a
            // straight run.
            Assert.Equal("(0,2)Inner (2,2)Inner (2,1)InsideEdge (4,1)Inner (4,0)Inner (2,0)NoEdge (0,0)Inner",
                Text(merger.CombinedWallVertexPointReferences));
        }

        [Fact]
        public void OutlineWithoutAreaIsNotMerged()
        {
            var merger = new WallPolygonVertexMerger(Outline(0, 0, 0, 2, 2, 2, 2, 0));

            // All three points lie on y = 0, so the shape encloses no area.
            Assert.False(merger.AddPolygon(Outline(2, 0, 3, 0, 4, 0)));
            Assert.Equal("(0,0)Inner (0,2)Inner (2,2)Inner (2,0)Inner", Text(merger.CombinedWallVertexPointReferences));
        }
    }
}
