/*
 * Turns a series of polar measurements into Cartesian sketch points. Without a supplied sensor
 * location, the first measurement becomes the origin and the second fixes the sensor position and
 * rotation, raising SensorLocationDefined. Later measurements are placed from that sensor
 * location. Undo, Restart and Relocate rewind the shared count, first measurement and sensor
 * location, so call order decides which branch each measurement takes.
 */
using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Utils.Exceptions;

namespace Zalvalix.Service.P2P.Utils.Calculations
{
    public class PolarToCartesianConverter
    {
        /// <summary>
        /// Raised only when the sensor location is derived from the first two measurements, not
        /// when it comes from the constructor or Relocate.
        /// </summary>
        public event EventHandler SensorLocationDefined;

        private SketchType _sketchType;
        private SensorLocation _sensorLocation;
        /// <summary>
        /// Counts Convert calls since the last Restart or Relocate; 0 selects the origin branch and
        /// 1 the derivation branch.
        /// </summary>
        private int _pointCount;
        /// <summary>
        /// Kept from the first Convert call so the second call can derive the sensor location from
        /// both measurements.
        /// </summary>
        private MeasurePolarResult _firstMeasurement;

        public PolarToCartesianConverter(SketchType sketchType, SensorLocation sensorLocation = null)
        {
            _sketchType = sketchType;
            _sensorLocation = sensorLocation;
        }

        /// <summary>
        /// Gets whether or not <see cref="SensorLocation"/> is defined by user or calculated.
        /// </summary>
        public bool IsSensorLocationDefined => _sensorLocation != null;

        /// <summary>
        /// Gets <see cref="SensorLocation"/> used in calculation of points.
        /// </summary>
        public SensorLocation SensorLocation => _sensorLocation;

        /// <summary>
        /// Gets calculation start point.
        /// </summary>
        private Point3D FirstPoint => new Point3D(0, 0, 0);

        /// <summary>
        /// Conversion calculates the shift of the coordinate system <see cref="CalculateSensorLocation"/>
        /// and sequentially calculates the next points from the measured data.
        /// </summary>
        /// <returns>Calculated cartesian coordinates for given polar measurement</returns>
        public Point3D Convert(MeasurePolarResult measurement)
        {
            Point3D point3D = null;

            // No sensor location yet: the first measurement is only remembered and mapped to the
            // origin (0,0,0).
            if (_sensorLocation == null && _pointCount == 0)
            {
                _firstMeasurement = measurement;
                point3D = FirstPoint;
            }
            else if (_sensorLocation == null && _pointCount == 1 && _firstMeasurement != null)
            {
                // The GetHorDist value between the two measurements picks the case: below 0.1 the
                // horizontal-line solution is used, otherwise the two-point solution.
                var height_dif = _firstMeasurement.GetHorDist(measurement);
                const double epsilon = 0.100;
                if (height_dif < epsilon)
                {
                    // Offset traverse sketches reject this case with an exception carrying the
                    // measured value.
                    if (_sketchType == SketchType.OffsetTraverse)
                        throw new LineNotHorizontalException(height_dif);

                    // Orientation π/2 fixes the rotation; the second point is then placed through
                    // the new sensor location like any later measurement.
                    _sensorLocation = CalculateSensorLocation(_firstMeasurement, FirstPoint, MathConstants.PiHalf);
                    double alpha = measurement.Hz + _sensorLocation.R;
                    point3D = new Point3D(_sensorLocation.Location.X + (measurement.GetHorDist() * Math.Sin(alpha)),
                                          _sensorLocation.Location.Y + (measurement.GetHorDist() * Math.Cos(alpha)),
                                          _sensorLocation.Location.Z + measurement.Dist * Math.Cos(measurement.V));
                }
                else
                {
                    var height_diff = _firstMeasurement.GetVertDist(measurement);
                    // The sign of the normalized Hz difference puts the second point at +X or −X
                    // by the GetHorDist value, with Y 0 and Z the vertical difference, and sets
                    // orientation to +π/2 or −π/2.
                    var horDistSign = Angle.NormalRelative(measurement.Hz - _firstMeasurement.Hz) < 0.0 ? -1.0 : 1.0;
                    point3D = new Point3D(FirstPoint.X + (horDistSign * height_dif), 
                                          FirstPoint.Y + 0.0,
                                          FirstPoint.Z + height_diff);
                    _sensorLocation = CalculateSensorLocation(
                        _firstMeasurement,
                        measurement,
                        FirstPoint,
                        horDistSign * Math.PI / 2);
                }

                // Both derivation branches end here, so the event fires on the call that derives
                // the sensor location.
                NotifySensorLocationDefined();
            }
            else if (_sensorLocation != null)
            {
                // Hz plus rotation R is the azimuth; X takes its sine and Y its cosine, so azimuth
                // runs from +Y toward +X, and Z adds Dist·cos V.
                double alpha = measurement.Hz + _sensorLocation.R;
                point3D = new Point3D(_sensorLocation.Location.X + (measurement.GetHorDist() * Math.Sin(alpha)),
                                      _sensorLocation.Location.Y + (measurement.GetHorDist() * Math.Cos(alpha)),
                                      _sensorLocation.Location.Z + measurement.Dist * Math.Cos(measurement.V));
            }

            _pointCount++;
            return point3D;
        }

        /// <summary>
        /// Undoes last conversion, or restarts conversion based on <see cref="SketchType"/>.
        /// </summary>
        public void Undo()
        {
            if (_pointCount > 0)
            {
                _pointCount--;
                // Only when all points are undone is the first measurement dropped; an existing
                // sensor location, supplied or derived, is kept, and Restart runs only without
                // one.
                if (_pointCount <= 0)
                {
                    _firstMeasurement = null;
                    if (!IsSensorLocationDefined)
                        Restart(_sketchType);
                }
            }
        }

        /// <summary>
        /// Restarts conversion by clearing <see cref="_pointCount"/> and <see cref="_firstMeasurement"/>
        /// </summary>
        /// <param name="type"> Collected points type</param>
        public void Restart(SketchType type)
        {
            // Clearing the sensor location sends the next Convert call back to the origin branch.
            _pointCount = 0;
            _sketchType = type;
            _sensorLocation = null;
            _firstMeasurement = null;
        }

        /// <summary>
        /// Restarts conversion with the given <see cref="SensorLocation"/>.
        /// </summary>
        /// <param name="location">Sensor location used for further conversions</param>
        public void Relocate(SensorLocation location)
        {
            // Keeps the sketch type; with a non-null location every following measurement goes
            // straight through the sensor branch.
            _pointCount = 0;
            _sensorLocation = location;
            _firstMeasurement = null;
        }

        /// <summary>
        /// Calculates the center pointer <see cref="SensorLocation"/> and rotation of the system,
        /// provided that the points are on a horizontal line and a 90° angle is set.
        /// </summary>
        private SensorLocation CalculateSensorLocation(MeasurePolarResult sensorPoint, Point3D firstPoint, double systemOrientation)
        {
            Point3D modelFirstPoint = new Point3D(firstPoint.X, firstPoint.Y, firstPoint.Z);

            var result = sensorPoint;

            modelFirstPoint.X += 1;

            // Worked case: horDist 5 gives s1 = √26, s2 = 5, mi = (1 + 25 − 26) / 10 = 0 and nu =
            // π/2; with orientation π/2, alpha = π, the sensor lies 5 toward −Y and R = −Hz.
            double horDist = result.GetHorDist();
            double lambda = Math.Sin(Math.Atan2(1.0, horDist));
            double s1 = Math.Sqrt(1.0 + horDist * horDist);
            double s2 = horDist;

            double mi = (1.0 + s2 * s2 - s1 * s1) / (2.0 * s2);

            // Clamping keeps Acos from returning NaN when rounding pushes the cosine just past ±1.
            if (Math.Abs(mi) > 1.0) mi = Math.Sign(mi) * 1.0;

            double nu = Math.Acos(mi);
            double alpha = systemOrientation + Math.Sign(lambda) * nu;

            double de = s2 * Math.Sin(alpha);
            double dn = s2 * Math.Cos(alpha);

            return new SensorLocation
            {
                Location = new Point3D(firstPoint.X + de,
                                       firstPoint.Y + dn,
                                       firstPoint.Z - result.GetVertDist()),
                R = alpha - result.Hz - Math.PI
            };
        }

        /// <summary>
        /// Calculates the center pointer and rotation of the system,
        /// provided that the points are NOT on a horizontal line.
        /// </summary>
        private SensorLocation CalculateSensorLocation(MeasurePolarResult firstPoint, MeasurePolarResult secondPoint, Point3D firstModelPoint, double systemOrientation)
        {
            var first = firstPoint;
            var second = secondPoint;
            // The sign of sin(Hz2 − Hz1) chooses which of the two mirror-image solutions is taken.
            double lambda = Math.Sin(second.Hz - first.Hz);
            double s1 = first.GetHorDist(second);
            double s2 = second.GetHorDist();
            double s3 = first.GetHorDist();
            double alphaPosition = 0.0, newNone = 0.0, alphaZero;

            // When first V modulo π is within 0.00001 of zero, the position offset stays zero and
            // the rotation comes from the second Hz alone.
            if (Math.Abs(first.V % Math.PI) > 0.00001)
            {
                // Law of cosines in the triangle sensor, first point, second point: s1 joins the
                // points, s3 and s2 are the horizontal distances to the first and second, so ny is
                // the angle at the first point.
                double ml = (s1 * s1 + s3 * s3 - s2 * s2) / (2.0 * s1 * s3);
                if (Math.Abs(ml) > 1.0) ml = Math.Sign(ml) * 1.0;

                double ny = Math.Acos(ml);
                double alpha = systemOrientation + Math.Sign(lambda) * ny;

                alphaZero = Angle.NormalAbsolute(alpha - first.Hz - Math.PI);

                alphaPosition = s3 * Math.Sin(alpha);
                newNone = s3 * Math.Cos(alpha);
            }
            else
                alphaZero = Angle.NormalAbsolute(Math.PI - systemOrientation - second.Hz);

            var de = firstModelPoint.X + alphaPosition;
            var dn = firstModelPoint.Y + newNone;

            return new SensorLocation
            {
                Location = new Point3D(de,
                                       dn,
                                       firstModelPoint.Z - first.GetVertDist()),
                R = alphaZero
            };
        }

        private void NotifySensorLocationDefined()
        {
            SensorLocationDefined?.Invoke(this, EventArgs.Empty);
        }
    }
}
