/*
 * Holds a subspace fit: U spans the fitted plane, N holds the normal columns, d the offsets along
 * them, and dist each point's offset.
 */
using MathNet.Numerics.LinearAlgebra;

namespace Zalvalix.Service.Excavation.ExcavationVolumeCalculator
{
    public class OptimalPlane
    {
        public Matrix<double> U;
        public Matrix<double> N;
        public Vector<double> d;
        public Matrix<double> dist;

        public OptimalPlane(Matrix<double> u, Matrix<double> n, Vector<double> d, Matrix<double> dist)
        {
            this.U = u;
            this.N = n;
            this.d = d;
            this.dist = dist;
        }
    }
}
