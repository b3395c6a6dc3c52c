/*
 * Drawing layer with one crosshair, exposed directly through FixedPoint; Update copies a position
 * into it and notifies that the layer changed.
 */
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingFixedPointLayer : DrawingLayer
    {
        private readonly DrawingSceneCrosshair _fixedPoint;

        public ElementCollection Elements
        {
            get { return DrawingElements; }
        }

        public DrawingSceneCrosshair FixedPoint
        {
            get { return _fixedPoint; }
        }

        public DrawingFixedPointLayer()
        {
            // Unlike the ambiguous-point layer, the id has no per-instance prefix, so every
            // instance uses "matchingPoint".
            _fixedPoint = new DrawingSceneCrosshair("matchingPoint");
            DrawingElements.Add(_fixedPoint);
        }

        public void Update(World2DPoint position)
        {
            // Writes into the existing Position, so anyone holding FixedPoint sees the new
            // coordinates.
            _fixedPoint.Position.X = position.X;
            _fixedPoint.Position.Y = position.Y;
            NotifyLayerChanged();
        }
    }
}
