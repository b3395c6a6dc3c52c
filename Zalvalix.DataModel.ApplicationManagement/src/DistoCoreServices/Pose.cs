/*
 * Position and orientation, each as a three-element array; the constructor sets both to zeros.
 */
using Zalvalix.Core.DistoMath;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class Pose
    {
        public Pose()
        {
            Translation = new double[3];
            Orientation = new double[3];
        }
        public double[] Translation { get; set; }

        public double[] Orientation { get; set; }

        /// <summary>
        /// Indexes 0 to 2 directly, so replacing either array with a shorter one makes this method
        /// and ToString throw IndexOutOfRangeException.
        /// </summary>
        public Vector TranslationVector()
        {
            return new Vector(Translation[0], Translation[1], Translation[2]);
        }

        public override string ToString()
        {
            return string.Format("Pose T=({0}, {1}, {2}) O=({3}, {4}, {5})", Translation[0], Translation[1], Translation[2], Orientation[0], Orientation[1], Orientation[2]);
        }
    }
}
