/*
 * Draws the grey wall band of a JPEG export sketch. Every combined wall outline becomes one
 * contour of a single SkiaSharp path, mapped into picture coordinates by the export coordinate
 * helpers, and the path is filled once.
 */
namespace Zalvalix.Service.JpegExport.Jpg
{
    using Zalvalix.Utilities.Geometry;
    using Zalvalix.Utilities.Geometry.References;
    using SkiaSharp;
    using System.Collections.Generic;

    public partial class JpgContext
    {
        /// <summary>
        /// Fills the outline of each combined wall polygon grey. DrawRoom then fills the rooms
        /// inside it, so only the wall band keeps the grey.
        /// </summary>
        private void DrawWall(SketchDrawer sketchDrawer, CombinedWallPolygonContainer combinedWallPolygonContainer,
            double scale, double moveX, double moveY, double offsetW, double offsetH)
        {
            // The using block disposes the native path after drawing.
            using (SKPath wallPath = new SKPath())
            {
                // With even-odd filling, an area covered by an even number of contours stays
                // unfilled, so an outline nested inside another leaves a hole.
                wallPath.FillType = SKPathFillType.EvenOdd;
                foreach (CombinedWallPolygon combinedWallPolygon in combinedWallPolygonContainer.CombinedWallPolygons)
                {
                    List<WallVertexReference> vertices = combinedWallPolygon.CombinedWallPolygonVertices;
                    if (vertices == null) continue;
                    for (int i = 0; i < vertices.Count; i++)
                    {
                        float x = GetExportXCoordinate(vertices[i].X, moveX, scale, offsetW);
                        float y = GetExportYCoordinate(vertices[i].Y, moveY, scale, offsetH);
                        // Each outline starts its own contour, so it is not joined to the previous
                        // outline.
                        if (i == 0)
                        {
                            wallPath.MoveTo(x, y);
                        }
                        else
                        {
                            wallPath.LineTo(x, y);
                        }
                    }

                    // Adds the edge from the last vertex back to the first.
                    wallPath.Close();
                }

                // One fill after the loop lets the even-odd rule act across all outlines together.
                sketchDrawer._canvas.DrawPath(wallPath, _wallGreyPaint);
            }
        }
    }
}
