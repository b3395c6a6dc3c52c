using System;

namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// A Projection projects points that are in space onto the point that is on a Plane in chosen projection mode.
    /// </summary>
    public class Projection
    {
        private readonly Plane _plane;
        private readonly IPoint3D _sensorLocation;
        private readonly double _maxSlopeForGroundView;

        private readonly Vector _rotAxisToHorizon;
        private readonly double _rotAngleToHorizon;
        private readonly double _rotAngleToXAxis;
        private readonly Vector _translation;
        private readonly Vector _translationBack;
        private readonly Vector _gradient;

        private readonly Vector2D _horizontalCorrection;

        private readonly bool _isGroundView;

        /// <summary>
        /// Projects onto a Plane
        /// </summary>
        /// <param name="plane">The plane to project onto</param>
        public Projection(Plane plane) : this(plane, null) { }

        /// <summary>
        /// Projects a point that is in space onto the point that is on a Plane in chosen projection mode.
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="sensorLocation"></param>
        public Projection(Plane plane, IPoint3D sensorLocation) : this(plane, sensorLocation, -1) { }

        /// <summary>
        /// Allows for more precision in GroundView vs PlaneView decision. Minimum slope for GroundView can be forced by defining maxSlopeForGroundView with value > 0.
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="sensorLocation"></param>
        /// <param name="maxSlopeForGroundView"></param>
        public Projection(Plane plane, IPoint3D sensorLocation, double maxSlopeForGroundView)
        {
            // Cloned before use, since the normal and distance are flipped below when the sensor
            // lies on the other side.
            _plane = plane.Clone();
            _sensorLocation = sensorLocation;
            _maxSlopeForGroundView = maxSlopeForGroundView;
            _horizontalCorrection = new Vector2D(0, 0);

            // In ground view none of the rotation fields are set; Transform then just drops Z, and
            // GetPoint3D takes Z from the plane distance.
            _isGroundView = CheckIsGroundView();

            if (!_isGroundView)
            {
                // flips normal if sensor is below plane
                double dir = 1;
                if (_sensorLocation != null)
                {
                    // dir is +1 or -1 depending on which side of the plane the sensor lies along
                    // the normal, and 0 when the sensor lies in the plane.
                    dir = Math.Sign(Vector.ScalarProduct(
                        new Vector(_plane.GetPointProjection(_sensorLocation), _sensorLocation),
                        _plane.Normal));
                    if (Math.Abs(dir) > 0.00001) _plane.Normal *= dir;
                    if (Math.Abs(dir) > 0.00001) _plane.Distance *= dir;
                }

                // projection pane horizontal
                IPoint3D o = Point3D.Origin;
                Vector up = new Vector(0, 0, 1);
                Plane horPlane = new Plane(o, up);

                // rotation axis in projection plane, orthogonal to gradient, horizontal
                Vector rotAxisToHorizon = Vector.CrossProduct(horPlane.Normal, _plane.Normal);
                _rotAxisToHorizon = rotAxisToHorizon * (1 / rotAxisToHorizon.Length); // normalized

                // vertical plane orthogonal to rotation axis
                Vector forward = new Vector(0, 1, 0);
                Plane forwardPlane = new Plane(o, forward);

                // center of rotation in the projection plane
                IPoint3D centerOfRotation = _plane.Intersection(horPlane, forwardPlane);
                // The 100000 limit rejects intersections far from the origin, which arise as the
                // plane nears parallel to the forward plane; the side plane is used instead.
                if (centerOfRotation != null && Math.Abs(centerOfRotation.GetHorDist(o)) < 100000)
                {
                    _translation = new Vector(centerOfRotation, o);
                }
                else // if forwardPlane does not intersect (projection plane parallel to forward plane), we move 1 on x axis
                {
                    Vector side = new Vector(1, 0, 0);
                    Plane sidePlane = new Plane(o, side);
                    // center of rotation in the projection plane
                    IPoint3D rotC = _plane.Intersection(horPlane, sidePlane);
                    _translation = new Vector(rotC, o);
                }
                // GetPoint3D undoes the translation with this vector.
                _translationBack = -1 * _translation;

                // technically wrong or weird! but works quite well in the end
                // the problem is that there are planes without gradient: horizontal
                // and planes that could have their up direction as gradient: vertical
                _gradient = _plane.GetGradient();
                Vector projectedGradient = new Vector(_gradient.X, _gradient.Y, 0);

                // The gradient has no horizontal part, so there is no horizontal direction of
                // steepest rise to turn by; a fixed -90 degree tilt is used, with the x-axis angle
                // taken from the normal.
                if (projectedGradient.Length < 0.00001)
                {
                    //ground projection
                    _rotAngleToHorizon = -Math.PI / 2.0;
                    // Example: normal (0,1,0) gives atan2(1,0) + pi/2 = pi.
                    _rotAngleToXAxis = Math.Atan2(_plane.Normal.Y, _plane.Normal.X) + Math.PI / 2;
                    // Returning here leaves _horizontalCorrection at (0,0).
                    return;
                }

                Plane rotPlane = new Plane(o, _rotAxisToHorizon);

                if (dir < 0 || IsAlmostHorizontal)// to avoid cases where OX, OY and normal projections are on the same line
                {
                    _rotAngleToHorizon = Angle.NormalRelative(rotPlane.GetVectorAngle(_gradient, projectedGradient));
                    _rotAngleToXAxis = GetRotAngleToXAxis() + Math.PI / 2;
                }
                else
                {
                    _rotAngleToHorizon = Angle.NormalRelative(rotPlane.GetVectorAngle(_gradient, projectedGradient) + Math.PI);
                    _rotAngleToXAxis = GetRotAngleToXAxis() - Math.PI / 2;
                }

                // a bit more finetuning
                if (!IsAlmostHorizontal && _rotAngleToHorizon > 0)
                {
                    // A positive tilt is taken down by pi, and the x-axis angle moves by the same
                    // pi so the two stay paired.
                    _rotAngleToHorizon -= Math.PI;
                    _rotAngleToXAxis -= Math.PI;
                }

                // for horizontal plane views, 0,0 point has offset
                if (IsAlmostHorizontal)
                {
                    // Transform runs here while _horizontalCorrection is still (0,0), so this is
                    // the raw image of the 3D origin; negating it makes Transform(Origin) return
                    // (0,0) from now on. This step must stay last, after both angles are set.
                    Point2D correctOrigin = Transform(Point3D.Origin);
                    _horizontalCorrection = new Vector2D(-correctOrigin.X, -correctOrigin.Y);
                }
            }
        }

        /// <summary>
        /// Standard projection to the ground
        /// </summary>
        public static Projection GroundProjection
        {
            get { Vector up = new Vector(0, 0, 1); return new Projection(new Plane(Point3D.Origin, up)); }
        }

        /// <summary>
        /// Is the Plane horizontal?
        /// </summary>
        public bool IsAlmostHorizontal
        {
            get
            {
                if (_plane == null) // groundview
                    return false;
                // Counts as horizontal when GetSlope is within 3 degrees (about 0.0524 rad) of
                // pi/2.
                return (Math.Abs(_plane.GetSlope() - Math.PI / 2.0) < 3.0 / 180.0 * Math.PI);
            }
        }

        /// <summary>
        /// Plane to project upon
        /// </summary>
        public Plane Plane => _plane;

        /// <summary>
        /// Location of the sensor
        /// </summary>
        public IPoint3D SensorLocation => _sensorLocation;

        /// <summary>
        /// Rotation angle to x axis
        /// </summary>
        /// <returns></returns>
        private double GetRotAngleToXAxis()
        {
            double angleToXAxis;
            if (!IsAlmostHorizontal)
            {
                // help point for angle calculation
                Vector helpGradient = new Vector(_gradient.X, _gradient.Y, 0);
                // Direction of the gradient's horizontal part; for example, gradient (0,1,z) gives
                // pi/2.
                angleToXAxis = Math.Atan2(helpGradient.Y, helpGradient.X);
            }
            else
            {
                //horizontal plane gradient is calculated with a point and vector
                Vector helpFormer = new Vector(1, 0, 0);
                //projection
                IPoint3D origin = _plane.GetPointProjection(Point3D.Origin);
                // The origin and (1,0,0) are projected, translated and tilted exactly as in
                // Transform, and the direction of the projected x-axis is measured. This relies on
                // _translation, _rotAxisToHorizon and _rotAngleToHorizon already being set.
                IPoint3D formeroxe = _plane.GetPointProjection(new Point3D(helpFormer.X, helpFormer.Y, helpFormer.Z));
                //translation and rotation
                Point3D origtrans = new Point3D(origin, _translation), formeroxetrans = new Point3D(formeroxe, _translation);
                IPoint3D origrot = _rotAxisToHorizon.RotatePoint(origtrans, _rotAngleToHorizon), formeroxerot = _rotAxisToHorizon.RotatePoint(formeroxetrans, _rotAngleToHorizon);
                // help point for angle calculation
                Vector helpPoint = new Vector(origrot, formeroxerot);
                angleToXAxis = Math.Atan2(helpPoint.Y, helpPoint.X) - Math.PI / 2;
            }
            return angleToXAxis;
        }

        /// <summary>
        /// Is this a ground projection?
        /// </summary>
        public bool IsGroundView => _isGroundView;

        /// <summary>
        /// Do the basic checks to see if this is a valid GroundView projection
        /// </summary>
        /// <returns></returns>
        private bool CheckIsGroundView()
        {
            if (_plane == null) // groundview
                return true;

            // A negative threshold, the default -1, defers to Plane.IsHorizontal; otherwise the
            // slope must be within |max| radians of pi/2, for example 0.05 is about 2.9 degrees.
            if (_maxSlopeForGroundView < 0)
                return _plane.IsHorizontal;

            return (Math.Abs(Math.PI / 2.0 - _plane.GetSlope()) < Math.Abs(_maxSlopeForGroundView));
        }

        /// <summary>
        /// Basic projection method, transforms 3D point into 2D using the defined Plane and Projection mode
        /// </summary>
        /// <param name="point"></param>
        /// <returns>the transformed 2D point</returns>
        public Point2D Transform(IPoint3D point)
        {
            if (_isGroundView)
                return new Point2D(point.X, point.Y);

            // Steps: project onto the plane, translate, tilt about the horizontal axis, drop Z,
            // rotate in 2D, then shift by the origin correction.
            IPoint3D translatedProjection = new Point3D(_plane.GetPointProjection(point), _translation);
            IPoint3D twoResult = _rotAxisToHorizon.RotatePoint(translatedProjection, _rotAngleToHorizon);

            return new Point2D(new Point2D(twoResult.X, twoResult.Y).Rotate(-_rotAngleToXAxis), _horizontalCorrection);
        }

        /// <summary>
        /// Get the projection to 3D
        /// </summary>
        /// <param name="point"></param>
        /// <returns>the transformed 3D point</returns>
        public IPoint3D GetPoint3D(Point2D point)
        {
            // A null input gives null, which GetPoints3D passes through element by element.
            if (point == null) return null;

            if (_isGroundView)
                return new Point3D(point.X, point.Y, -_plane.Distance);

            // These are Transform's steps undone in reverse order: remove the correction, undo the
            // 2D rotation, set Z to 0, undo the tilt, then translate back.
            Point2D leveledProjPoint = new Point2D(point, -1 * _horizontalCorrection).Rotate(_rotAngleToXAxis);
            IPoint3D twoProjPoint = new Point3D(leveledProjPoint.X, leveledProjPoint.Y, 0);

            return new Point3D(_rotAxisToHorizon.RotatePoint(twoProjPoint, -_rotAngleToHorizon), _translationBack);
        }

        /// <summary>
        /// Get the projection to 3D
        /// </summary>
        /// <param name="points"></param>
        /// <returns>the transformed 3D points</returns>
        public IPoint3D[] GetPoints3D(Point2D[] points)
        {
            // A null array throws here; null elements map to null entries.
            IPoint3D[] result = new IPoint3D[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                result[i] = GetPoint3D(points[i]);
            }
            return result;
        }

        /// <summary>
        /// Get the distance between a point and its projection
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public double GetDistance(IPoint3D point)
        {
            if (_plane == null) // ground
                return double.NaN;
            return _plane.GetDistance(point);
        }

        /// <summary>
        /// Is the point in the projection area?
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsInProjection(IPoint3D point)
        {
            return true;
        }

        /// <summary>
        /// Are these projections based on the same settings?
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool IsSame(Projection other)
        {
            // Vectors, the sensor location and angles are compared by value exactly, so
            // projections built from the same plane and sensor settings count as the same. The
            // plane distance is compared too, since a ground view sets none of the vectors.
            return other != null &&
            IsSame(_rotAxisToHorizon, other._rotAxisToHorizon)
            && _rotAngleToHorizon == other._rotAngleToHorizon
            && _rotAngleToXAxis == other._rotAngleToXAxis
            && IsSame(_translation, other._translation)
            && IsSame(_gradient, other._gradient)
            && _horizontalCorrection.X == other._horizontalCorrection.X
            && _horizontalCorrection.Y == other._horizontalCorrection.Y
            && _plane.Distance == other._plane.Distance
            && IsSame(_sensorLocation, other._sensorLocation);
        }

        private static bool IsSame(Vector vector, Vector other)
        {
            return vector == null ? other == null : other != null
                && vector.X == other.X && vector.Y == other.Y && vector.Z == other.Z;
        }

        private static bool IsSame(IPoint3D point, IPoint3D other)
        {
            return point == null ? other == null : other != null
                && point.X == other.X && point.Y == other.Y && point.Z == other.Z;
        }

        public void SetOverviewMode(bool overview) {}


    }
}
