/*
 * Immutable snapshot of two finger positions, reduced to their spacing, midpoint and the angle in
 * radians of the line from first to second, as consumed by MotionDetector.
 */
using System;
using Android.Graphics;

namespace Telrenex.Api.AndroidWrapper
{
    public class Sample
    {
        #region Fields (3)

        private readonly float _distance;
        private readonly PointF _center;
        private readonly float _angle;

        #endregion Fields

        #region Properties (3)

        public float Distance
        {
            get { return _distance; }
        }

        public PointF Center
        {
            get { return _center; }
        }

        public float Angle
        {
            get { return _angle; }
        }

        #endregion Properties

        #region Constructors (1)

        public Sample(PointF first, PointF second)
        {
            // calc distance
            var deltaX = second.X - first.X;
            var deltaY = second.Y - first.Y;
            // Example: first (0,0), second (3,4) gives distance 5, center (1.5,2) and angle
            // atan2(4,3) ≈ 0.93; the angle ranges over -π to π.
            _distance = (float) Math.Sqrt(deltaX*deltaX + deltaY*deltaY);

            // calc quasi/virtual center
            _center = new PointF((first.X + second.X)*0.5f, (first.Y + second.Y)*0.5f);

            // calc angle (rotation_image)
            _angle = (float) Math.Atan2(deltaY, deltaX);
        }

        #endregion Constructors
    }
}
