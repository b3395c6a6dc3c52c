/*
 * Origin position X, Y, Z and rotations about each axis, all zero unless set; Scene creates one
 * for every new scene.
 */
namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public class ModelOrigin
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double RotationX { get; set; }
        public double RotationY { get; set; }
        public double RotationZ { get; set; }
    }
}
