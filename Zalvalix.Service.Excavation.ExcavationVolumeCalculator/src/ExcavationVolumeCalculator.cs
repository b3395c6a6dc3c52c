/*
 * Computes the excavation volume under a surveyed polygon. First it fits a least-squares plane to
 * the 3×n vertex matrix with OptimalPlaneCalculator and projects the vertices onto that plane. The
 * dig floor is set either by a depth h_1 below the first projected vertex or by an absolute level
 * z_b. With no slope, or a 90° slope, the walls are vertical and the volume comes from a
 * closed-form integral over fan triangles. Otherwise each edge gets an inclined wall plane, the
 * bottom polygon is found where neighbouring walls meet the floor, and the solid is split into
 * pyramids whose apex is the first vertex.
 */
using Zalvalix.Utilities.Geometry;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;
using MathNet.Numerics.LinearAlgebra.Storage;
using System;
using System.Linq;

namespace Zalvalix.Service.Excavation.ExcavationVolumeCalculator
{
    public class ExcavationVolumeCalculator : IExcavationVolumeCalculator
    {
        private readonly OptimalPlaneCalculator _optimalPlaneCalculator;

        public ExcavationVolumeCalculator()
        {
            _optimalPlaneCalculator = new OptimalPlaneCalculator();
        }

        /// <summary>
        /// vertices is indexed [row][column]: three rows hold x, y and z, and each column is one
        /// polygon vertex in boundary order. slope is the wall angle in degrees from the
        /// horizontal, and 90 gives vertical walls. h_1 and z_b are NaN when not supplied.
        /// </summary>
        public double GetVolume(double[][] vertices, double slope = Double.NaN,
            double h_1 = Double.NaN, double z_b = Double.NaN)
        {
            var v = Convert2DArrayToMatrix(vertices);
            // The converter returns null when the outer array is empty, when its first row is
            // empty, or when the rows differ in length.
            if (v == null)
            {
                throw new ArgumentException("Vertices array - matrix is not a valid matrix!");
            }
            // n is the vertex count, and a polygon needs at least three vertices.
            int n = v.ColumnCount;
            if (n <= 2)
            {
                throw new ArgumentException("Vertices matrix is not valid! Matrix columns count should be at least 3.");
            }
            if (v.RowCount != 3)
            {
                throw new ArgumentException("Vertices matrix is not valid! Matrix rows count should be exactly 3.");
            }

            var plane = _optimalPlaneCalculator.GetOptimalPlane(v);
            // N is the 3×1 plane normal and d its offset. Multiplying all plane values by the sign
            // of N's z part makes that z part non-negative, so heights along the normal have one
            // meaning for the projection and the volume formulas.
            int sign = Math.Sign(GetMatrixElement(plane.N, 2));
            Matrix<double> dist = sign * plane.dist;
            Vector<double> d_t = sign * plane.d;
            Matrix<double> n_t = sign * plane.N;
            // Each vertex is moved along the normal onto the fitted plane, so all later heights
            // come from the plane and not from the raw survey z values.
            Matrix<double> v_t = GetMeasuredVerticesOntoFittedPlane(v, n_t, d_t);

            // Only one of h_1 and z_b is needed; the other is derived from the first projected
            // vertex. Example: projected z of vertex 0 = 10 and z_b = 7 give h_1 = 3.
            if (Double.IsNaN(h_1))
            {
                if (Double.IsNaN(z_b))
                {
                    throw new ArgumentException("At least one of H_1 and Z_b should be provided.");
                }
                h_1 = v_t[2, 0] - z_b;
            }
            else
            {
                if (h_1 < 0)
                {
                    throw new ArgumentException("H_1 cannot be less than 0 value");
                }
                if (Double.IsNaN(z_b))
                {
                    z_b = v_t[2, 0] - h_1;
                }
                else
                {
                    // When both are given, h_1 + z_b must equal the first projected z to within
                    // 1e-14.
                    var h = h_1 + z_b - v_t[2, 0];
                    if (Math.Abs(h) > 1e-14)
                    {
                        throw new ArgumentException("h_1 and z_b are not consistent with the projected v(3,1), it is enough to specify either h_1 or z_b");
                    }
                }
            }
            // The floor must lie strictly below every projected vertex. The exception message
            // joins the projected z values that fail this test.
            var vertices_below = v_t.Row(2).ToList().FindAll(num => num <= z_b);
            if (vertices_below.Any())
            {
                if (vertices_below.Count == 1)
                {
                    throw new ArgumentException($"The vertex number {String.Join(",", vertices_below)} is on or below the digging level!");
                }
                throw new ArgumentException($"The vertecies number {String.Join(",", vertices_below)} is on or below the digging level!");
            }
            // The footprint area comes from a fan of n-2 triangles anchored at vertex 0 and uses
            // only the x and y rows. The sign of the total gives the winding, positive for
            // counter-clockwise. Example: (0,0), (2,0), (2,2), (0,2) give offsets (2,0), (2,2),
            // (0,2), triangle areas 2 and 2, and a total of 4.
            Matrix<double> v_tDiv = v_t.SubMatrix(0, 2, 0, v_t.ColumnCount);
            Matrix<double> diffVectors = GetDifferenceVectors(v_tDiv);
            Matrix<double> areasOfTriangles = GetSignedAreasOfTriangles(diffVectors, n);
            // area_Sign records the original winding so the slope branch can orient every wall
            // normal away from the polygon interior.
            int area_Sign = 1;
            if (SumElements(areasOfTriangles) < 0)
            {
                areasOfTriangles = -areasOfTriangles;
                area_Sign = -1;
            }
            double volume = Double.NaN;
            // A NaN slope, or one within 1e-14 of 90, uses the vertical-wall formula. Any other
            // slope is applied equally to all n walls.
            if (Double.IsNaN(slope) || Math.Abs(slope - 90) < 1e-14)
            {
                volume = GetVolumeWithDefaultSlope(v_t, h_1, n_t, diffVectors, areasOfTriangles);
            }
            else
            {
                Matrix<double> gamma = Matrix<double>.Build.Dense(1, n, slope);
                volume = GetVolumeWithSlope(v_t, gamma, area_Sign, z_b);
            }
            return volume;
        }

        /// <summary>
        /// Splits the excavated solid into pyramids with their apex at top vertex 0. Each face
        /// contributes its area times its distance from the apex, divided by three. The top face
        /// and the two walls touching vertex 0 contain the apex, so only the floor and walls 1..n-2
        /// contribute. v is the caller's projected matrix and is shifted in place further down.
        /// </summary>
        private double GetVolumeWithSlope(Matrix<double> v, Matrix<double> gamma, int s, double z_b)
        {
            // Wall i passes through top vertex i with unit normal n_i and offset n_i·v_i. Bottom
            // vertex i is where wall i-1 and wall i meet the floor z = z_b.
            Matrix<double> n = GetNormalVectorsOfSideWalls(v, gamma, s);
            Matrix<double> dist = GetSignedDistances(v, n);
            Matrix<double> vertices_bottom = GetVerticesOfBottomFace(n, dist, v.ColumnCount, z_b);
            Matrix<double> diff_vertices_bottom = GetDifferenceVectorsForGivenSlope(
                vertices_bottom, v.ColumnCount);
            Matrix<double> areas_bottom = GetSignedAreasOfTrianglesForGivenSlope(diff_vertices_bottom, v.ColumnCount);
            // The bottom area is made positive whatever winding the computed bottom polygon has.
            if (SumElements(areas_bottom) < 0)
            {
                areas_bottom = -areas_bottom;
            }
            var totalArea = SumElements(areas_bottom);
            // For each edge, this takes the dot product of the top edge vector with the matching
            // bottom edge vector. A negative value means the bottom edge has reversed direction,
            // which happens when inclined walls meet before reaching the floor.
            var dot_product = Matrix<double>.Build.Dense(1, v.ColumnCount);
            for (var i = 0; i < v.ColumnCount; i++)
            {
                double[] doubles;
                // The last edge wraps from vertex n-1 back to vertex 0.
                if (i == v.ColumnCount - 1)
                {
                    doubles = ((v.SubMatrix(0, v.RowCount, 0, 1) - v.SubMatrix(0, v.RowCount, i, 1)).
                        ConjugateTranspose() * (vertices_bottom.SubMatrix(0, vertices_bottom.RowCount, 0, 1) -
                                                vertices_bottom.SubMatrix(0, vertices_bottom.RowCount, i, 1))).
                        Column(0).ToArray();
                }
                else
                {
                    doubles = ((v.SubMatrix(0, v.RowCount, i + 1, 1) - v.SubMatrix(0, v.RowCount, i, 1)).
                        ConjugateTranspose() * (vertices_bottom.SubMatrix(0, vertices_bottom.RowCount, i + 1, 1) -
                                                vertices_bottom.SubMatrix(0, vertices_bottom.RowCount, i, 1))).
                        Column(0).ToArray();
                }
                dot_product.SetColumn(i, doubles);
            }
            if (IsAny(dot_product, (double x) => x < 0))
            {
                throw new ApplicationException("Digging height is too large for Vminus: Some side walls cross each other");
            }
            // Shifts both polygons so that top vertex 0 becomes the origin. Running j downward
            // leaves column 0 of v unchanged until the last step, so every column, including
            // bottom column 0, is shifted by the original vertex 0.
            for (var j = v.ColumnCount - 1; j >= 0; j--)
            {
                double[] doubles1 = (vertices_bottom.SubMatrix(0, vertices_bottom.RowCount, j, 1) -
                                    v.SubMatrix(0, v.RowCount, 0, 1)).Column(0).ToArray();
                vertices_bottom.SetColumn(j, doubles1);
                double[] doubles = (v.SubMatrix(0, v.RowCount, j, 1) -
                                  v.SubMatrix(0, v.RowCount, 0, 1)).Column(0).ToArray();
                v.SetColumn(j, doubles);
            }
            // Only walls 0..n-2 are measured. The closing wall n-1 contains vertex 0, so it is
            // never needed.
            areas_bottom = Matrix<double>.Build.Dense(1, v.ColumnCount - 1);
            var heights_bottom = Matrix<double>.Build.Dense(1, v.ColumnCount - 1);
            for (var k = 0; k < v.ColumnCount - 1; k++)
            {
                // The diagonals of the planar quadrilateral wall k run from top k to bottom k+1
                // and from bottom k to top k+1. Half the length of their cross product is the
                // wall's area.
                Vector<double> v_d = (vertices_bottom.SubMatrix(0, vertices_bottom.RowCount, k + 1, 1)
                                      - v.SubMatrix(0, v.RowCount, k, 1)).Column(0);
                Vector<double> vertical_d = (v.SubMatrix(0, v.RowCount, k + 1, 1) - vertices_bottom.
                    SubMatrix(0, vertices_bottom.RowCount, k, 1)).Column(0);
                Vector<double> cross = Cross(v_d, vertical_d);
                areas_bottom[0, k] = cross.L2Norm() / 2;
                // With v now relative to vertex 0 and n_k of unit length, n_k·v_k is the distance
                // from the apex to wall k. Times the area, it gives three times that pyramid's
                // volume.
                Matrix<double> cross_2 = ((n.SubMatrix(0, n.RowCount, k, 1)).ConjugateTranspose()
                    * (v.SubMatrix(0, v.RowCount, k, 1))) * areas_bottom[0, k];
                heights_bottom[0, k] = cross_2[0, 0];
            }
            // Keeps entries 1..n-2 and drops wall 0, which contains the apex.
            Matrix<double> heights_bottomL = Matrix<double>.Build.DenseOfRows(new[]
                {
                    heights_bottom.Row(0).ToList().GetRange(1, v.ColumnCount - 2)
                });
            // The floor's outward normal points down, so its distance from the apex is minus the
            // shifted bottom z. Example: a floor 2 below vertex 0 with bottom area 4 adds 8 before
            // the division by three.
            double volume = (-vertices_bottom[2, 0] * totalArea + SumElements(heights_bottomL)) / 3;

            return volume;
        }

        /// <summary>
        /// Right-handed cross product of two 3-vectors; vectors of any other length throw.
        /// </summary>
        private Vector<double> Cross(Vector<double> left, Vector<double> right)
        {
            if (left.Count != 3 || right.Count != 3)
            {
                var msg = "Vectors must have a length of 3.";
                throw new Exception(msg);
            }
            var result = Vector<double>.Build.Dense(3);
            result[0] = left[1] * right[2] - left[2] * right[1];
            result[1] = -left[0] * right[2] + left[2] * right[0];
            result[2] = left[0] * right[1] - left[1] * right[0];

            return result;
        }

        /// <summary>
        /// Returns the 2×(n-1) x-y offsets of bottom vertices 1..n-1 from bottom vertex 0, the same
        /// fan layout that GetDifferenceVectors builds for the top polygon.
        /// </summary>
        private Matrix<double> GetDifferenceVectorsForGivenSlope(Matrix<double> w, int n)
        {
            Matrix<double> WDV = Matrix<double>.Build.Dense(2, n - 1);
            for (var i = 0; i < n - 1; i++)
            {
                double[] doubles = (w.SubMatrix(0, 2, i + 1, 1) - w.SubMatrix(0, 2, 0, 1)).Column(0).ToArray();
                WDV.SetColumn(i, doubles);
            }

            return WDV;
        }

        /// <summary>
        /// Uses the same fan-triangle formula as GetSignedAreasOfTriangles: half the 2D cross
        /// product of consecutive offsets, with n-2 entries in one column.
        /// </summary>
        private Matrix<double> GetSignedAreasOfTrianglesForGivenSlope(Matrix<double> matrix, int n)
        {
            Matrix<double> resultMatrix = Matrix<double>.Build.Dense(n - 2, 1);
            for (var i = 0; i < n - 2; i++)
            {
                var ai = (matrix[0, i] * matrix[1, i + 1] - matrix[1, i] * matrix[0, i + 1]) / 2d;
                SetMatrixElement(resultMatrix, i, ai);
            }
            return resultMatrix;
        }

        /// <summary>
        /// With vertical walls, the volume is the integral of height above the floor over the
        /// footprint. At offset Δ from vertex 0 that height is h_1 minus g·Δ, with g = (n_x,
        /// n_y)/n_z. Each fan triangle's mean offset is (d_i + d_{i+1})/3, so the volume is A·h_1 -
        /// Σ a_i·g·(d_i + d_{i+1})/3.
        /// </summary>
        private double GetVolumeWithDefaultSlope(Matrix<double> v, double h_1, Matrix<double> n_t, Matrix<double> differenceVectors, Matrix<double> areasOfTriangles)
        {
            var n = v.ColumnCount;
            double totalArea = SumElements(areasOfTriangles);
            Matrix<double> valueMatrix = Matrix<double>.Build.Dense(2, 1);
            valueMatrix[0, 0] = GetMatrixElement(n_t, 0);
            valueMatrix[1, 0] = GetMatrixElement(n_t, 1);
            // g is a 1×2 row, and g·Δ equals minus the plane's rise over the x-y step Δ.
            Matrix<double> signedDistancesMatrix = valueMatrix.ConjugateTranspose() / GetMatrixElement(n_t, 2);
            // Columns 0..n-3 and 1..n-2 pair each triangle's two offset vectors, d_i and d_{i+1}.
            Matrix<double> submatrix = differenceVectors.SubMatrix(0, differenceVectors.RowCount, 0, n - 2);
            Matrix<double> submatrix2 = differenceVectors.SubMatrix(0, differenceVectors.RowCount, 1, n - 2);
            double b = totalArea * h_1;
            Matrix<double> subtractionMatrix = submatrix + submatrix2;
            Matrix<double> A = signedDistancesMatrix * subtractionMatrix * areasOfTriangles;
            Matrix<double> b2 = A / 3d;
            Matrix<double> B = b - b2;

            // The caller has already made the areas positive, so a clockwise footprint gives the
            // same result. Example: a level 2×2 square (g = 0) with h_1 = 3 gives 4·3 = 12.
            Matrix<double> c = totalArea * h_1 - signedDistancesMatrix * (submatrix + submatrix2)
                              * areasOfTriangles / 3;
            return GetMatrixElement(c, 0);
        }

        /// <summary>
        /// For each vertex i, solves a 3×3 system. The equations are the floor z = z_b, the plane
        /// of the wall before the vertex (i-1, or n-1 when i = 0) and the plane of the wall after
        /// it (i). The solution point becomes column i.
        /// </summary>
        private Matrix<double> GetVerticesOfBottomFace(Matrix<double> n, Matrix<double> d, int c, double z_b)
        {
            var result = Matrix<double>.Build.Dense(3, c);
            for (var i = 0; i < c; i++)
            {
                Matrix<double> A;
                Matrix<double> b;
                A = Matrix<double>.Build.Dense(3, 3);
                b = Matrix<double>.Build.Dense(3, 1);
                A.SetRow(0, new[] { 0d, 0d, 1d });
                b.SetRow(0, new[] { z_b });
                if (i == 0)
                {
                    double[] doubles = n.SubMatrix(0, n.RowCount, c - 1, 1).ConjugateTranspose().Row(0).ToArray();
                    A.SetRow(1, doubles);
                    double[] doubles1 = n.SubMatrix(0, n.RowCount, 0, 1).ConjugateTranspose().Row(0).ToArray();
                    A.SetRow(2, doubles1);
                    b.SetRow(1, new[] { GetMatrixElement(d, c - 1) });
                    b.SetRow(2, new[] { GetMatrixElement(d, 0) });
                }
                else
                {
                    double[] doubles = n.SubMatrix(0, n.RowCount, i - 1, 1).ConjugateTranspose().Row(0).ToArray();
                    A.SetRow(1, doubles);
                    double[] doubles1 = (n.SubMatrix(0, n.RowCount, i, 1)).ConjugateTranspose().Row(0).ToArray();
                    A.SetRow(2, doubles1);
                    b.SetRow(1, new[] { GetMatrixElement(d, i - 1) });
                    b.SetRow(2, new[] { GetMatrixElement(d, i) });
                }
                // A thin QR factorisation solves the square system for the intersection point.
                Matrix<double> x = A.QR(QRMethod.Thin).Solve(b);
                double[] newRow = x.Column(0).ToArray();
                result.SetColumn(i, newRow);
            }

            return result;
        }

        /// <summary>
        /// Computes the offset of each wall plane as d_i = n_i·v_i, using top vertex i as a point
        /// that lies on wall i.
        /// </summary>
        private Matrix<double> GetSignedDistances(Matrix<double> v, Matrix<double> n)
        {
            Matrix<double> result = Matrix<double>.Build.Dense(1, v.ColumnCount);
            for (var i = 0; i < v.ColumnCount; i++)
            {
                Matrix<double> d_i = (n.SubMatrix(0, n.RowCount, i, 1)).ConjugateTranspose()
                    * v.SubMatrix(0, v.RowCount, i, 1);
                SetMatrixElement(result, i, d_i[0, 0]);
            }

            return result;
        }


        /// <summary>
        /// For edge i (vertex i to i+1, with the last edge wrapping to vertex 0), finds a unit
        /// normal whose z part is -cos(gamma_i) and which is perpendicular to the 3D edge. The wall
        /// therefore makes angle gamma_i with the horizontal. Fixing w_z and solving w·e = 0
        /// together with w_x² + w_y² = sin² leaves a quadratic in one horizontal component, whose
        /// roots are (c1 ± c3)/edgeSum.
        /// </summary>
        private Matrix<double> GetNormalVectorsOfSideWalls(Matrix<double> v, Matrix<double> gamma, int s)
        {
            var n = v.ColumnCount;
            var radians = GetRadians(gamma);
            var cosine = Matrix<double>.Cos(radians);
            var sine = Matrix<double>.Sin(radians);
            var walls = Matrix<double>.Build.Dense(3, n);
            for (var i = 0; i < n; i++)
            {
                Matrix<double> edge = null;
                if (i == n - 1)
                {
                    edge = v.SubMatrix(0, v.RowCount, 0, 1) - v.SubMatrix(0, v.RowCount, n - 1, 1);
                }
                else
                {
                    edge = v.SubMatrix(0, v.RowCount, i + 1, 1) - v.SubMatrix(0, v.RowCount, i, 1);
                }
                var edgeSum = (
                        Math.Pow(GetMatrixElement(edge, 0), 2) +
                        Math.Pow(GetMatrixElement(edge, 1), 2));
                walls[2, i] = -1 * GetMatrixElement(cosine, i);
                // The code solves for the other horizontal component by dividing by whichever of
                // |e_x| and |e_y| is larger. The root sign c2 comes from s and the edge direction,
                // so the horizontal part points out of the polygon for either winding.
                if (Math.Abs(GetMatrixElement(edge, 0)) >= Math.Abs(GetMatrixElement(edge, 1)))
                {
                    var c2 = -s * Math.Sign(GetMatrixElement(edge, 0));
                    var c1 = GetMatrixElement(edge, 1) * GetMatrixElement(edge, 2) * GetMatrixElement(cosine, i);
                    var c3Squared = Math.Pow(c1, 2) + edgeSum *
                        (
                            Math.Pow(GetMatrixElement(edge, 0), 2)
                            * Math.Pow(GetMatrixElement(sine, i), 2) - Math.Pow(GetMatrixElement(edge, 2), 2)
                            * Math.Pow(GetMatrixElement(cosine, i), 2)
                        );
                    var c3 = Math.Sqrt(c3Squared);
                    walls[1, i] = (c1 + c2 * c3) / edgeSum;
                    walls[0, i] = (GetMatrixElement(edge, 2) * GetMatrixElement(cosine, i)
                                    - walls[1, i] * GetMatrixElement(edge, 1)) / GetMatrixElement(edge, 0);
                }
                else
                {
                    var c2 = s * Math.Sign(GetMatrixElement(edge, 1));
                    var c1 = GetMatrixElement(edge, 0) * GetMatrixElement(edge, 2) * GetMatrixElement(cosine, i);
                    var c3Squared = Math.Pow(c1, 2) + edgeSum * (
                        Math.Pow(GetMatrixElement(edge, 1), 2) * Math.Pow(GetMatrixElement(sine, i), 2)
                        - Math.Pow(GetMatrixElement(edge, 2), 2)
                        * Math.Pow(GetMatrixElement(cosine, i), 2)
                    );
                    var c3 = Math.Sqrt(c3Squared);
                    walls[0, i] = (c1 + c2 * c3) / edgeSum;
                    walls[1, i] = (GetMatrixElement(edge, 2) * GetMatrixElement(cosine, i) - walls[0, i]
                                    * GetMatrixElement(edge, 0)) / GetMatrixElement(edge, 1);
                }
            }

            return walls;
        }

        /// <summary>
        /// Converts each entry from degrees to radians, for example 60 to π/3.
        /// </summary>
        private Matrix<double> GetRadians(Matrix<double> gamma)
        {
            Matrix<double> PI_RADIAN = Matrix<double>.Build.Dense(gamma.RowCount, gamma.ColumnCount);
            for (var i = 0; i < gamma.RowCount; i++)
            {
                for (var j = 0; j < gamma.ColumnCount; j++)
                {
                    PI_RADIAN[i, j] = (gamma[i, j] * Math.PI) / 180;
                }
            }

            return PI_RADIAN;
        }

        /// <summary>
        /// Sums a matrix with one row or one column. Any other shape, including one with a zero
        /// dimension, yields 0.
        /// </summary>
        private double SumElements(Matrix<double> matrix)
        {
            double result = 0;
            if (matrix.RowCount == 1 && matrix.ColumnCount > 0)
            {
                result = matrix.Row(0).Sum();
            }
            else if (matrix.RowCount > 0 && matrix.ColumnCount == 1)
            {
                result = matrix.Column(0).Sum();
            }
            return result;
        }

        /// <summary>
        /// Gives the offsets of columns 1..n-1 from column 0 for any row count, so the result has
        /// n-1 columns.
        /// </summary>
        private Matrix<double> GetDifferenceVectors(Matrix<double> matrix)
        {
            var n = matrix.ColumnCount;
            // vector output initialization
            Vector<double>[] vectors = new Vector<double>[n - 1];
            // comparing vector
            Vector<double>[] differenceVector = matrix.EnumerateColumns().ToArray();
            // iterating vectors
            for (int i = 0; i < n - 1; i++)
            {
                // subject vector
                Vector<double> vect = matrix.Column(i + 1);
                // substract them
                vectors[i] = vect - differenceVector[0];
            }

            // Getting vectors Storage
            VectorStorage<double>[] storageVector = vectors.Select(vect => vect.Storage).ToArray();
            // Combining vertices to an matrix column-wise
            DenseColumnMajorMatrixStorage<double> storageMatrix = DenseColumnMajorMatrixStorage<double>.OfColumnVectors(storageVector);
            // Getting matrix from storage matrix
            Matrix<double> result = Matrix<double>.Build.Dense(storageMatrix);

            return result;
        }

        /// <summary>
        /// Each entry is half the 2D cross product of consecutive offsets d_i and d_{i+1}. It is
        /// positive when vertex i+2 lies counter-clockwise from vertex i+1 as seen from vertex 0.
        /// </summary>
        private Matrix<double> GetSignedAreasOfTriangles(Matrix<double> matrix, int n)
        {
            Matrix<double> result = Matrix<double>.Build.Dense(n - 2, 1);
            for (var i = 0; i < n - 2; i++)
            {
                result[i, 0] = (matrix[0, i] * matrix[1, i + 1] - matrix[1, i] * matrix[0, i + 1]) / 2;
            }

            return result;
        }

        /// <summary>
        /// p + U(X - Uᵀp) is the orthogonal projection of p onto the plane Uᵀx = X when U's columns
        /// are orthonormal, which holds for columns taken from an SVD U factor.
        /// </summary>
        private Matrix<double> GetMeasuredVerticesOntoFittedPlane(Matrix<double> vertices, Matrix<double> U_T, Vector<double> X_T)
        {
            // vector output initialization
            Vector<double>[] vectors = new Vector<double>[vertices.ColumnCount];
            // iterating vertices
            for (var i = 0; i < vertices.ColumnCount; i++)
            {
                // subject vertices
                Vector<double> col1vector = vertices.Column(i);
                // calculate orthogonal projection
                Vector<double> vect = col1vector + U_T * (X_T - U_T.ConjugateTranspose() * col1vector);
                vectors[i] = vect;
            }

            // Getting vectors Storage
            VectorStorage<double>[] vectorStorage = vectors.Select(vect => vect.Storage).ToArray();
            // Combining vertices to an matrix column-wise
            DenseColumnMajorMatrixStorage<double> storageMatrix = DenseColumnMajorMatrixStorage<double>.OfColumnVectors(vectorStorage);
            // Getting matrix from storage matrix
            Matrix<double> result = Matrix<double>.Build.Dense(storageMatrix);

            return result;
        }

        /// <summary>
        /// Reads the entry at a flat column-major index. For example, a 3×1 normal at position 2
        /// gives [2,0], and a 1×n row at i gives [0,i]. Out-of-range positions return default(T),
        /// which is 0 for double.
        /// </summary>
        private T GetMatrixElement<T>(Matrix<T> matrix, int position)
            where T : struct, IEquatable<T>, IFormattable
        {
            var currentNode = 0;

            for (var i = 0; i < matrix.ColumnCount; i++)
            {
                for (var j = 0; j < matrix.RowCount; j++)
                {
                    if (currentNode == position)
                    {
                        return matrix[j, i];
                    }

                    currentNode++;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Scans row by row and stops at the first entry that satisfies check.
        /// </summary>
        private bool IsAny(Matrix<double> matrix, Predicate<double> check)
        {
            for (var i = 0; i < matrix.RowCount; i++)
            {
                for (var j = 0; j < matrix.ColumnCount; j++)
                {
                    if (check(matrix[i, j]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Column-major counterpart of GetMatrixElement; an out-of-range position leaves the matrix
        /// unchanged.
        /// </summary>
        private void SetMatrixElement<T>(Matrix<T> matrix, int position, T element)
            where T : struct, IEquatable<T>, IFormattable
        {
            var currentNode = 0;
            for (var i = 0; i < matrix.ColumnCount; i++)
            {
                for (var j = 0; j < matrix.RowCount; j++)
                {
                    if (currentNode == position)
                    {
                        matrix[j, i] = element;
                        return;
                    }

                    currentNode++;
                }
            }
        }

        /// <summary>
        /// Outer array entries become rows and inner entries become columns, so callers pass x, y
        /// and z as three arrays.
        /// </summary>
        private Matrix<double> Convert2DArrayToMatrix(double[][] array)
        {
            Matrix<double> matrix = null;
            var columnsCount = array.Length > 0 ? array[0].Length : 0;
            if (columnsCount != 0 && array.All(a => a.Length == columnsCount))
            {
                matrix = Matrix<double>.Build.Dense(array.Length, array[0].Length);
                for (int i = 0; i < array.Length; i++)
                {
                    for (int j = 0; j < array[0].Length; j++)
                    {
                        matrix[i, j] = array[i][j];
                    }
                }
            }
            return matrix;
        }
    }
}
