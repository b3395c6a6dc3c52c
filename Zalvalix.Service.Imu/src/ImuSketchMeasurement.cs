/*
 * Wraps one EDM measurement, or a computed distance and orientation, and derives its line vector,
 * direction and inclination. It does this by rotating (Distance, 0, 0) with the IMU quaternion
 * after applying the sketch yaw offset and a yaw correction. Every change to the correction or the
 * sign recomputes all three values through UpdateLineVector. The inclination decides whether the
 * reading counts as a height or a line, and the direction relative to the previous line is used
 * for snapping.
 */
using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.Imu
{
    public class ImuSketchMeasurement
    {
        /// <summary>
        /// 75 gon is 67.5 degrees; any pitch steeper than this, up or down, is treated as a height
        /// measurement.
        /// </summary>
        protected readonly double HeightMeasurementThreshold = UnitConverter.GradToRad(75);

        private readonly DistoCoreEdmMeasurement _measurement;
        /// <summary>
        /// Exactly one of _measurement and _computedEdmValues is set, depending on the constructor;
        /// Distance and ImuQuaternion read whichever one is present.
        /// </summary>
        private readonly ComputedEdmValues _computedEdmValues;
        private readonly ImuSketchMeasurement _prevousLine;
        private readonly double _yawOffset;
        private Quaternion _imuYawCorrected;
        /// <summary>
        /// Extra yaw rotation applied after the yaw offset; SnapVector composes onto it, while
        /// AdjustAngle overwrites it.
        /// </summary>
        private Quaternion _correction;
        private Vector _lineVector;
        private double _direction;
        private double _inclination;
        /// <summary>
        /// Either +1 or -1 as set by callers; it multiplies only the line vector.
        /// </summary>
        private int _lineSign;
        private bool _canBeDeleted;

        public ImuSketchMeasurement(DistoCoreEdmMeasurement measurement, ImuSketchMeasurement prevousLine, double yawOffset)
        {
            _measurement = measurement;
            _prevousLine = prevousLine;
            _yawOffset = yawOffset;
            _correction = new Quaternion(1, 0, 0, 0);
            _imuYawCorrected = new Quaternion(1, 0, 0, 0);
            _lineSign = 1;
            UpdateLineVector();

            _canBeDeleted = true;
        }

        /// <summary>
        /// Used for a computed last line whose distance was scaled by the solver rather than
        /// measured.
        /// </summary>
        internal ImuSketchMeasurement(ComputedEdmValues computedEdmValues, ImuSketchMeasurement prevousLine, double yawOffset)
        {
            _computedEdmValues = computedEdmValues;
            _prevousLine = prevousLine;
            _yawOffset = yawOffset;
            _correction = new Quaternion(1, 0, 0, 0);
            _imuYawCorrected = new Quaternion(1, 0, 0, 0);
            _lineSign = 1;
            UpdateLineVector();

            _canBeDeleted = true;
        }

        public DistoCoreEdmMeasurement Measurement
        {
            get { return _measurement; }
        }

        public double Distance
        {
            get { return _measurement != null ? _measurement.Distance : _computedEdmValues.Distance; }
        }

        public Quaternion ImuQuaternion
        {
            get { return _measurement != null ? _measurement.ImuData : _computedEdmValues.ImuQuaternion; }
        }

        public bool IsHeight { get { return Math.Abs(_inclination) > HeightMeasurementThreshold; } }

        public bool IsLine { get { return !IsHeight; } }

        public double Direction { get { return _direction; } }
        public double Inclination { get { return _inclination; } }

        public Vector LineVector
        {
            get { return _lineVector; }
            set { _lineVector = value; }
        }

        private void UpdateLineVector()
        {
            var yaw = Quaternion.GetRotatedZQuaternion(_yawOffset);
            // The offset rotation about Z is multiplied on the left, so it changes only the
            // heading.
            _imuYawCorrected = yaw * ImuQuaternion;

            // apply corrections
            var imu = _correction * _imuYawCorrected;

            // get line vector
            _lineVector = imu.Rotate(new Vector(Distance, 0, 0));
            // The sign flips the vector only; direction and inclination below still come from the
            // unsigned rotation.
            _lineVector = _lineVector * _lineSign;

            // get angles
            var euler = imu.ToEuler(Quaternion.RotSequence.ZYX);

            _direction = Angle.NormalRelative(euler[AngleIndex.Yaw]);
            _inclination = Angle.NormalRelative(euler[AngleIndex.Pitch]);
        }

        public double AngleToPrevious
        {
            get
            {
                if (_prevousLine == null)
                {
                    return double.NaN;
                }
                // The difference is normalized, so headings on either side of the wrap point still
                // give a small relative angle.
                var angle = Angle.NormalRelative(_direction - _prevousLine.Direction);
                return angle;
            }
        }

        public double SnappedAngleToPrevious
        {
            get { return SnapAngle(AngleToPrevious); }
        }

        private double SnapAngle(double angle)
        {
            // The snapping step is 45 gon.
            var snapAngle = UnitConverter.GradToRad(45);
            return SnappingHelper.Snap(angle, snapAngle);
        }

        public double GetHeight()
        {
            // For example, d = 2.5 at an inclination of 100 gon (vertical) gives a height of 2.5.
            var height = Math.Abs(Distance * Math.Sin(_inclination));
            return height;
        }

        public double GetHorizontalLength()
        {
            return GetLineVector2D().Length;
        }

        public Vector2D GetLineVector2D()
        {
            return new Vector2D(_lineVector.X, _lineVector.Y);
        }

        public bool CanBeDeleted
        {
            get { return _canBeDeleted; }
            // Only the builder clears this flag, when a newer measurement is added.
            internal set { _canBeDeleted = value; }
        }

        public int LineSign
        {
            get { return _lineSign; }
            set
            {
                _lineSign = value;
                // The line vector is recomputed right away, so the new sign takes effect at once.
                UpdateLineVector();
            }
        }

        public Quaternion ImuYawCorrected
        {
            get { return _imuYawCorrected; }
        }

        public override string ToString()
        {
            return String.Format("ImuMeasurement type={0} d={1}, Q: {2}, is height: {3}",
                _measurement != null ? "measured" : "computed", Distance, ImuQuaternion, IsHeight);
        }

        public void AdjustAngle(double yaw)
        {
            // This replaces the correction instead of composing with it, so any earlier snap or
            // adjustment is discarded.
            _correction = Quaternion.GetRotatedZQuaternion(yaw);
            UpdateLineVector();
        }

        public void SnapVector()
        {
            if (_prevousLine == null)
            {
                return;
            }
            // Rotating by the difference between the snapped and the raw angle moves this line's
            // heading so that its angle to the previous line becomes the snapped value.
            var angle = SnappedAngleToPrevious - AngleToPrevious;
            _correction = Quaternion.GetRotatedZQuaternion(angle) * _correction;
            UpdateLineVector();
        }

        public ImuSketchMeasurement GetInverted()
        {
            // Get a shallow copy
            ImuSketchMeasurement clone = (ImuSketchMeasurement)MemberwiseClone();

            // Clone and override line vector
            clone._lineVector = -1 * LineVector.Clone();
            return clone;
        }
    }
}
