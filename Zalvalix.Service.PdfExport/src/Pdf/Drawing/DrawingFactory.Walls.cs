using System.Linq;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.PdfExport.Pdf.Drawing
{
    public partial class DrawingFactory
    {
        /// <summary>
        /// Fills the merged wall outline of each combined wall polygon in wall grey. DrawRoom then
        /// fills the rooms on top, so only the wall band stays grey. An outline whose winding could
        /// not be found (no vertices) is skipped.
        /// </summary>
        private void DrawWall(FixedContent drawing, CombinedWallPolygonContainer combinedWallPolygonContainer)
        {
            var wallPath = new Path();
            foreach (CombinedWallPolygon combinedWallPolygon in combinedWallPolygonContainer.CombinedWallPolygons)
            {
                var wallVertices = combinedWallPolygon.CombinedWallPolygonVertices;
                if (wallVertices == null || wallVertices.Count == 0) continue;

                var sketchPoints = wallVertices.Select(vertex => new SketchPoint(vertex.X, vertex.Y, 0)).ToList();
                DrawAreaPath(sketchPoints, wallPath);

                FillAreaPath(drawing, wallPath, wallGreyColor);
            }
        }
    }
}
