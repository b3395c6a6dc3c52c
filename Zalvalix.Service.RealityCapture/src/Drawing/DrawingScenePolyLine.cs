/*
 * A drawable polyline holding a changeable list of world points. Every instance gets the same
 * fixed id, "PolyLine".
 */
using System.Collections.Generic;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingScenePolyLine : DrawingElement
    {
        public const string PolyLine = "PolyLine";
        public IList<World2DPoint> Vertices => _vertices;

        private readonly IList<World2DPoint> _vertices = new List<World2DPoint>();

        public DrawingScenePolyLine()
        {
            Id = PolyLine;
        }
    }
}
