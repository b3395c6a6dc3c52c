/*
 * Fits an affine subspace of dimension l to the columns of a d×n point matrix. l defaults to d-1,
 * which is a plane for 3D points. The fit uses a singular value decomposition of the points
 * centred on their mean.
 */
using System;
using MathNet.Numerics.LinearAlgebra;

namespace Zalvalix.Service.Excavation.ExcavationVolumeCalculator
{
    public class OptimalPlaneCalculator
    {
        /// <summary>
        /// Left singular vectors come in descending singular-value order. The first l columns
        /// therefore span the best-fit subspace, and the remaining columns, X, are its normals. X_T
        /// is the offset Xᵀr̄ and XT_C holds each point's signed offset.
        /// </summary>
        public OptimalPlane GetOptimalPlane(Matrix<double> matrix, int dimension = -1, Vector<double> vector = null)
        {
            Matrix<double> X;
            int n = matrix.ColumnCount;
            int d = matrix.RowCount;
            int l = dimension < 0 ? d - 1 : dimension;

            Vector<double> r_bar = null;
            Vector<double> abs_s = null;
            Matrix<double> V = null;
            Matrix<double> matrix_cbar = null;

            if (vector is null)
            {
                r_bar = GetAverageOfEachRow(matrix);
                Matrix<double> A_r = CreateMatrixByVectorAndCount(r_bar, n);
                matrix_cbar = matrix - A_r;
                V = matrix_cbar.Svd(true).U;
            }
            else
            {
                abs_s = Vector<double>.Abs(vector);
                Matrix<double> S_diag = Matrix<double>.Build.DenseOfDiagonalVector(abs_s);
                // With weights s, the centre is a weighted mean where point i has weight s_i²/Σs²,
                // and the centred columns are scaled by |s_i| before the SVD.
                r_bar = matrix * S_diag * abs_s / (abs_s.Conjugate() * abs_s);

                Matrix<double> A_r = CreateMatrixByVectorAndCount(r_bar, n);
                matrix_cbar = matrix - A_r;
                V = (matrix_cbar * S_diag).Svd(true).U;
            }

            X = V.SubMatrix(0, V.RowCount, l, d - l);
            V = V.SubMatrix(0, V.RowCount, 0, l);
            Matrix<double> XT = X.ConjugateTranspose();
            Vector<double> X_T = XT * r_bar;
            Matrix<double> XT_C = XT * matrix_cbar;

            // When there is more than one normal, the offsets collapse into one unsigned Euclidean
            // distance per point.
            if (d - l > 1)
            {
                Matrix<double> C_power = XT_C.PointwisePower(2);
                Vector<double> rows = C_power.ColumnSums();
                XT_C = rows.PointwiseSqrt().ToRowMatrix();
            }

            return new OptimalPlane(V, X, X_T, XT_C);
        }

        private Matrix<double> CreateMatrixByVectorAndCount(Vector<double> vector, int count)
        {
            Matrix<double> matrix = Matrix<double>.Build.Dense(vector.Count, count);
            for (var j = 0; j < count; j++)
            {
                for (var i = 0; i < vector.Count; i++)
                {
                    matrix[i, j] = vector[i];
                }
            }

            return matrix;
        }

        /// <summary>
        /// Example: points (0,0,0), (2,0,0), (2,2,0), (0,2,0) give the centroid (1,1,0).
        /// </summary>
        private Vector<double> GetAverageOfEachRow(Matrix<double> matrix)
        {
            Vector<double> resultVector = matrix.RowSums();
            Vector<double> averageRows = Vector<double>.Build.Dense(resultVector.Count);
            for (var i = 0; i < matrix.RowCount; i++)
            {
                averageRows[i] = resultVector[i] / matrix.ColumnCount;
            }

            return averageRows;
        }
    }
}
