/*
 * Drawing layer holding a single crosshair that marks an ambiguous point. The constructor's prefix
 * keeps crosshair ids apart between instances, and Update moves the crosshair and raises the
 * layer-changed notification.
 */
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingAmbiguousPointLayer : DrawingLayer
    {
        private readonly DrawingSceneCrosshair _ambiguousPointCrosshair;

        public ElementCollection Elements => DrawingElements;
        public World2DPoint AmbiguousPointPosition => _ambiguousPointCrosshair.Position;

        public DrawingAmbiguousPointLayer(string screenPosition)
        {
            // Example: the prefix "first" gives the id "firstAmbiguousPointCrosshair".
            _ambiguousPointCrosshair = new DrawingSceneCrosshair(screenPosition + "AmbiguousPointCrosshair");
            DrawingElements.Add(_ambiguousPointCrosshair);
        }

        public void Update(World2DPoint position)
        {
            // Coordinates are copied into the existing Position, so AmbiguousPointPosition keeps
            // returning the same object.
            _ambiguousPointCrosshair.Position.X = position.X;
            _ambiguousPointCrosshair.Position.Y = position.Y;
            NotifyLayerChanged();
        }
    }
}
