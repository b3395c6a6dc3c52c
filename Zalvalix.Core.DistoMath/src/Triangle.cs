using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// A triangle in space
    /// </summary>
    public class Triangle
    {
        private readonly IPoint3D _a;
        private readonly IPoint3D _b;
        private readonly IPoint3D _c;

        public Triangle(IPoint3D a, IPoint3D b, IPoint3D c)
        {
            _a = a;
            _b = b;
            _c = c;
        }

        /// <summary>
        /// The plane through the three corners, its normal by the right-hand rule from a over b
        /// to c. Throws when the corners lie on one line.
        /// </summary>
        public Plane GetPlane()
        {
            Vector normal = Vector.CrossProduct(new Vector(_a, _b), new Vector(_a, _c));
            if (normal.Length < 1e-12)
                throw new InvalidOperationException("The corners of the triangle lie on one line, it has no plane.");
            return new Plane(_a, normal);
        }
    }
}
