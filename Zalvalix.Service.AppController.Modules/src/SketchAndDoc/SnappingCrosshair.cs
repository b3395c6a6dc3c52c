using System;
using System.Collections.Generic;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    /// <summary>
    /// Keeps three crosshair lines for the sketch view: horizontal and vertical lines through the
    /// cursor and a preview line through the cursor along the direction from a start point.
    /// SetPosition rewrites all their coordinates in place.
    /// </summary>
    public class SnappingCrosshair
    {
        /// <summary>
        /// Half-length of every drawn line, in the same units as the positions.
        /// </summary>
        private const double Size = 10000;
        private readonly DrawingCrosshairLine _horLine;
        private readonly DrawingCrosshairLine _previewLine;

        private readonly DrawingCrosshairLine _vertLine;

        public SnappingCrosshair()
        {
            _horLine = new DrawingCrosshairLine("line_hor_crosshair");
            _vertLine = new DrawingCrosshairLine("line_ver_crosshair");
            _previewLine = new DrawingCrosshairLine("line_preview_crosshair");
        }

        /// <summary>
        /// A new list on each read, holding the same three line objects.
        /// </summary>
        public IList<DrawingElement> Elements
        {
            get
            {
                return new List<DrawingElement>
                {
                    _horLine,
                    _vertLine,
                    _previewLine
                };
            }
        }

        public void SetPosition(World2DPoint position, World2DPoint startPoint)
        {
            _horLine.StartPoint.Position.X = position.X - Size;
            _horLine.EndPoint.Position.X = position.X + Size;
            _horLine.StartPoint.Position.Y = position.Y;
            _horLine.EndPoint.Position.Y = position.Y;

            _vertLine.StartPoint.Position.X = position.X;
            _vertLine.EndPoint.Position.X = position.X;
            _vertLine.StartPoint.Position.Y = position.Y - Size;
            _vertLine.EndPoint.Position.Y = position.Y + Size;

            // Preview collapses to a zero-length line at the cursor unless a start point with a
            // distinct position gives it a direction.
            _previewLine.StartPoint.Position.X = position.X;
            _previewLine.StartPoint.Position.Y = position.Y;
            _previewLine.EndPoint.Position.X = position.X;
            _previewLine.EndPoint.Position.Y = position.Y;

            if (startPoint != null)
            {
                var deltaX = position.X - startPoint.X;
                var deltaY = position.Y - startPoint.Y;
                // The dominant axis spans ±Size, so the slope k stays within ±1. Example: start
                // (0,0), position (4,2) gives k 0.5 and a line from (-9996,-4998) to (10004,5002),
                // passing through both points.
                if (Math.Abs(deltaX) >= Math.Abs(deltaY))
                {
                    if (deltaX != 0)
                    {
                        var k = deltaY/deltaX;
                        _previewLine.StartPoint.Position.X = position.X - Size;
                        _previewLine.StartPoint.Position.Y = position.Y - Size*k;
                        _previewLine.EndPoint.Position.X = position.X + Size;
                        _previewLine.EndPoint.Position.Y = position.Y + Size*k;
                    }
                }
                else
                {
                    if (deltaY != 0)
                    {
                        var k = deltaX/deltaY;
                        _previewLine.StartPoint.Position.X = position.X - Size*k;
                        _previewLine.StartPoint.Position.Y = position.Y - Size;
                        _previewLine.EndPoint.Position.X = position.X + Size*k;
                        _previewLine.EndPoint.Position.Y = position.Y + Size;
                    }
                }
            }
        }
    }
}
