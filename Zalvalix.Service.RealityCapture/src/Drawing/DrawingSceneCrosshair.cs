/*
 * Drawing element holding one world 2D position, exposed through a read-write property; the
 * constructor sets the id it is given.
 */
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingSceneCrosshair : DrawingElement
    {
        private World2DPoint _position;

        public DrawingSceneCrosshair(string id) : base()
        {
            this.Id = id;
            // Starts from a default-constructed point, so Position already has a value before any
            // caller assigns one.
            _position = new World2DPoint();
        }

        public World2DPoint Position
        {
            get
            {
                return _position;
            }

            set
            {
                _position = value;
            }
        }
    }
}
