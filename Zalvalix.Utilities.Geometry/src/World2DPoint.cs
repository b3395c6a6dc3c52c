/*
 * A mutable 2D point that serialises to JSON as x and y. It offers Euclidean distance helpers, a
 * finiteness check and a tolerance-based position comparison.
 */
using Zalvalix.Core.DistoMath;
using Newtonsoft.Json;

namespace Zalvalix.Utilities.Geometry
{
    public class World2DPoint : IPoint2D
    {
        private double _x;
        private double _y;

        [JsonProperty(PropertyName = "x")]
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        [JsonProperty(PropertyName = "y")]
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// False when either coordinate is NaN or infinite. A point built with the parameterless
        /// constructor is (0,0) and therefore valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return !double.IsNaN(_x) && !double.IsNaN(_y) && !double.IsInfinity(_x) && !double.IsInfinity(_y);
            }
        }

        public World2DPoint() { }

        public World2DPoint(double x, double y)
        {
            _x = x;
            _y = y;
        }

        public virtual double GetDistance(IPoint2D secondPoint)
        {
            return GetDistance(this, secondPoint);
        }

        public static double GetDistance(IPoint2D p1, IPoint2D p2)
        {
            var dx = p2.X - p1.X;
            var dy = p2.Y - p1.Y;

            return System.Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Compares each axis separately within 1e-8 rather than by distance. Null on either side
        /// gives false, even when both are null.
        /// </summary>
        public static bool IsSamePosition(World2DPoint p1, World2DPoint p2)
        {
            if (p1 == null || p2 == null)
            {
                return false;
            }

            return System.Math.Abs(p1.X - p2.X) < 0.00000001 && System.Math.Abs(p1.Y - p2.Y) < 0.00000001;
        }

        public override string ToString()
        {
            // Numbers use the current culture's format, so a decimal comma can make the output
            // ambiguous, for example "(1,5,2)".
            return $"({X},{Y})";
        }
    }
}
