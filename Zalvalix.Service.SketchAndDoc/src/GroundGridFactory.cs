/*
 * Builds a grid of ground lines lying at the lowest Z of a 3D sketch's bounding box. GenerateGrid
 * first repairs the box, then derives one mesh width from it and passes the box and that width to
 * two builders: one adds lines parallel to Y and the other lines parallel to X. Both builders
 * compute the same pair of line counts, so each set ends exactly on the outermost lines of the
 * other and the grid border closes.
 */
using System;
using System.Collections.Generic;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.SketchAndDoc
{
    public class GroundGridFactory
    {
        private const double MaxScaling = 0.05;
        private const int FloorLineCount = 5;
        private const double Tolerance = 0.001;

        public static IList<SketchLine> GenerateGrid(Sketch3D sketch3D)
        {
            var boundingBox = sketch3D.GetBoundingBox(false);

            if (boundingBox.IsEmpty || !boundingBox.HasDimension)
            {
                boundingBox = Box3D.DefaultBox;
            }
            else if (Math.Abs(boundingBox.Width) < Tolerance && boundingBox.Depth > 0 || Math.Abs(boundingBox.Depth) < Tolerance && boundingBox.Width > 0)
            {
                // A box that is flat in only one plan direction is grown into a square with the
                // larger side, around its center, so GetMeshWidth does not work from a near-zero
                // shorter side. For example, a 0 by 4 box gets corners 2 either side of its center
                // in X and Y.
                var dim = Math.Max(boundingBox.Width, boundingBox.Depth);
                var center = boundingBox.Center;
                boundingBox.AddPoint(new Point3D(center.X - dim / 2, center.Y - dim / 2, boundingBox.MinZ));
                boundingBox.AddPoint(new Point3D(center.X + dim / 2, center.Y + dim / 2, boundingBox.MinZ));
            }

            // One mesh width serves both directions, so the grid cells are square.
            var meshWidth = GetMeshWidth(boundingBox);

            var grid = new List<SketchLine>();

            AddDeptLines(grid, meshWidth, boundingBox);
            AddWidthLines(grid, meshWidth, boundingBox);

            return grid;
        }

        private static int GetWidthLineCount(Box3D boundingBox, double meshWidth)
        {
            // Counts the steps from the center to the outermost line parallel to X: half the depth
            // in mesh widths, rounded up, plus one step of margin. A depth of 4 with a mesh width
            // of 0.5 gives ceil(4) + 1 = 5, which reaches 2.5 from the center, past the half depth
            // of 2.
            return (int) Math.Ceiling(boundingBox.Depth / meshWidth / 2) + 1;
        }

        private static int GetDepthLineCount(Box3D boundingBox, double meshWidth)
        {
            return (int) Math.Ceiling(boundingBox.Width / meshWidth / 2) + 1;
        }

        private static void AddDeptLines(List<SketchLine> grid, double meshWidth, Box3D boundingBox)
        {
            var startX = boundingBox.Center.X;
            var startY = boundingBox.Center.Y;
            var z = boundingBox.MinZ;

            var widthLineCount = GetWidthLineCount(boundingBox, meshWidth);
            var depthLineCount = GetDepthLineCount(boundingBox, meshWidth);

            // The Y range matches the outermost lines parallel to X, so the two sets meet at the
            // border.
            var startWidthY = startY - widthLineCount * meshWidth;
            var endWidthY = startY + widthLineCount * meshWidth;

            for (var i = 0; i <= depthLineCount; i++)
            {
                //deapth lines
                var x = startX + i * meshWidth;
                grid.Add(GetDeptLine(x, startWidthY, endWidthY, z));

                // i = 0 is the center line and is added once, so the loop yields 2 ×
                // depthLineCount + 1 lines.
                if (i <= 0) continue;

                x = startX - i * meshWidth;
                grid.Add(GetDeptLine(x, startWidthY, endWidthY, z));
            }
        }

        private static SketchLine GetDeptLine(double x, double startY, double endY, double z)
        {
            var start = new SketchPoint(x, startY, z);
            var end = new SketchPoint(x, endY, z);
            return new SketchLine(start, end);
        }

        private static void AddWidthLines(List<SketchLine> grid, double meshWidth, Box3D boundingBox)
        {
            var startX = boundingBox.Center.X;
            var startY = boundingBox.Center.Y;
            var z = boundingBox.MinZ;

            var widthLineCount = GetWidthLineCount(boundingBox, meshWidth);
            var depthLineCount = GetDepthLineCount(boundingBox, meshWidth);

            var startDepthX = startX - depthLineCount * meshWidth;
            var endDepthX = startX + depthLineCount * meshWidth;

            for (var i = 0; i <= widthLineCount; i++)
            {
                //width lines
                var y = startY + i * meshWidth;
                grid.Add(GetWidthLine(startDepthX, endDepthX, y, z));

                if (i <= 0) continue;

                y = startY - i * meshWidth;
                grid.Add(GetWidthLine(startDepthX, endDepthX, y, z));
            }
        }

        private static SketchLine GetWidthLine(double startX, double endX, double y, double z)
        {
            var start = new SketchPoint(startX, y, z);
            var end = new SketchPoint(endX, y, z);
            return new SketchLine(start, end);
        }

        internal static double GetMeshWidth(Box3D boundingBox)
        {
            // The shorter plan side, split into FloorLineCount steps, is passed to ScalingHelper
            // to pick the mesh width.
            var size = Math.Min(boundingBox.Width, boundingBox.Depth);
            var step = size / FloorLineCount;
            var scaled = ScalingHelper.GetScalingFactor(step);

            // MaxScaling acts as the smallest mesh width returned.
            return Math.Max(scaled, MaxScaling);
        }
    }
}
