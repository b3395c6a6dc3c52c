/*
 * Builds 4x4 projection matrices as flat 16-element arrays in column-major order, with translation
 * in elements 12 to 14, following the OpenGL glOrtho and glFrustum formulas; each builder starts
 * from the identity and overwrites only the entries that differ.
 */
namespace Telrenex.Api.Service.DataModel.Camera
{
    public class CameraMatrix
    {
        private double[] _matrix;

        public CameraMatrix()
        {
            _matrix = IdentityMatrix();
        }

        /// <summary>
        /// Maps the box l..r, b..t, n..f into the -1..1 cube; for example l -400 and r 400 give
        /// result[0] 0.0025 and result[12] 0, while equal bounds divide by zero.
        /// </summary>
        public static double[] MakeOrthogonal(double l, double r, double b, double t, double n, double f)
        {
            var result = IdentityMatrix();
            result[0] = 2.0 / (r - l);
            result[5] = 2.0 / (t - b);
            result[10] = -2.0 / (f - n);
            result[12] = -(r + l) / (r - l);
            result[13] = -(t + b) / (t - b);
            result[14] = -(f + n) / (f - n);
            return result;
        }

        public static double[] MakePerspective(double l, double r, double b, double t, double n, double f)
        {
            var result = IdentityMatrix();
            result[0] = 2.0 * n / (r - l);
            result[5] = 2.0 * n / (t - b);
            result[8] = (r + l) / (r - l);
            result[9] = (t + b) / (t - b);
            result[10] = -(f + n) / (f - n);
            result[11] = -1.0;
            result[14] = -2.0 * f * n / (f - n);
            // Zeroing this entry makes w come only from -z through element 11, which gives the
            // perspective divide.
            result[15] = 0.0;
            return result;
        }

        public static double[] IdentityMatrix()
        {
            return new double[]
            {
                1, 0, 0, 0,
                0, 1, 0, 0,
                0, 0, 1, 0,
                0, 0, 0, 1
            };
        }
    }
}
