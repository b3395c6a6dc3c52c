/*
 * Wraps a stored SketchPoint together with its 3D world position and an id whose format depends on
 * the constructor used. The position is read from the point's X, Y and Z once, at construction,
 * and is never updated afterwards.
 */
using Zalvalix.Utilities.Geometry;
using Zalvalix.DataModel.Common.DistoFileModel;

using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    public class DrawingSketchPoint3D : DrawingElement
    {
        private readonly SketchPoint _sketchPoint;
        private readonly World3DPoint _position;

        /// <summary>
        /// Example: category "wall", line index 2 and point index 0 give the id "point_wall_2_0".
        /// </summary>
        public DrawingSketchPoint3D(SketchPoint sketchPoint, string category, int lineIndex, int pointIndex)
        {
            _sketchPoint = sketchPoint;
            _position = new World3DPoint(_sketchPoint.X, _sketchPoint.Y, _sketchPoint.Z);

            Id = $"point_{category}_{lineIndex}_{pointIndex}";
        }

        public DrawingSketchPoint3D(SketchPoint sketchPoint, int index)
        {
            _sketchPoint = sketchPoint;
            _position = new World3DPoint(_sketchPoint.X, _sketchPoint.Y, _sketchPoint.Z);

            Id = $"point_{index}";
        }

        /// <summary>
        /// Example: parent id "room1" and index 4 give the id "room1_point_4".
        /// </summary>
        public DrawingSketchPoint3D(SketchPoint sketchPoint, int index, string parentId)
        {
            _sketchPoint = sketchPoint;
            _position = new World3DPoint(_sketchPoint.X, _sketchPoint.Y, _sketchPoint.Z);

            Id = $"{parentId}_point_{index}";
        }

        public SketchPoint SketchPoint => _sketchPoint;

        public World3DPoint Position => _position;
    }
}
