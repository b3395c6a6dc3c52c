using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Represents a 2-dimensional point
    /// </summary>
    public class Point2D : IPoint2D
    {
        /// <summary>
        /// Coordinates closer than this count as the same point
        /// </summary>
        private const double SamePointTolerance = 1e-8;

        #region Constructors

        /// <summary>
        /// Constructor of a Point2D at 0, 0
        /// </summary>
        public Point2D() : this(0, 0) { }

        /// <summary>
        /// Standard constructor
        /// </summary>
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Copy constructor with a base point reference and shift
        /// </summary>
        public Point2D(Point2D basePoint, Vector2D shift) : this(basePoint.X + shift.X, basePoint.Y + shift.Y) { }

        #endregion

        #region Properties

        /// <summary>
        /// Value along the X-axis
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Value along the Y-axis
        /// </summary>
        public double Y { get; set; }

        #endregion

        #region Methods

        public Point2D Clone()
        {
            return new Point2D(X, Y);
        }

        /// <summary>
        /// Rotates this point about the origin by angle (radians, counter-clockwise) and returns it.
        /// </summary>
        public Point2D Rotate(double angle)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            double x = X * cos - Y * sin;
            double y = X * sin + Y * cos;
            X = x;
            Y = y;
            return this;
        }

        /// <summary>
        /// New point moved by dx, dy
        /// </summary>
        public Point2D ShiftPoint(double dx, double dy)
        {
            return new Point2D(X + dx, Y + dy);
        }

        /// <summary>
        /// Angle at this point, from the direction towards firstPoint to the direction towards
        /// secondPoint, counter-clockwise positive, in [-π, π).
        /// </summary>
        public double GetAngle(Point2D firstPoint, Point2D secondPoint)
        {
            double firstAngle = Math.Atan2(firstPoint.Y - Y, firstPoint.X - X);
            double secondAngle = Math.Atan2(secondPoint.Y - Y, secondPoint.X - X);
            return Angle.NormalRelative(secondAngle - firstAngle);
        }

        /// <summary>
        /// Moves this point by offset perpendicular to a line with the given angle, towards the
        /// outside of a polygon with the given direction, and returns it. A clockwise polygon's
        /// edges are turned by π first; the offset then goes to the angle minus 90 degrees.
        /// </summary>
        public Point2D GetPerpendicularOffsetPoint(double offset, double lineAngle, EPolygonDirection direction)
        {
            double angle = lineAngle + (direction == EPolygonDirection.Clockwise ? Math.PI : 0.0);
            angle = Angle.NormalRelative(angle) - Math.PI / 2;
            X += offset * Math.Cos(angle);
            Y += offset * Math.Sin(angle);
            return this;
        }

        public override bool Equals(object obj)
        {
            Point2D other = obj as Point2D;
            return other != null && X.Equals(other.X) && Y.Equals(other.Y);
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() * 397 ^ Y.GetHashCode();
        }

        #endregion

        #region Static

        /// <summary>
        /// Origin
        /// </summary>
        public static Point2D Origin => new Point2D(0, 0);

        /// <summary>
        /// True when both coordinates differ by less than 1e-8
        /// </summary>
        public static bool AreSamePoints(Point2D p1, Point2D p2)
        {
            return Math.Abs(p1.X - p2.X) < SamePointTolerance && Math.Abs(p1.Y - p2.Y) < SamePointTolerance;
        }

        #endregion
    }
}
