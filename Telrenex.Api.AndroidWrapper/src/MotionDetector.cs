/*
 * Classifies a two-finger gesture as pinch, rotation or move from batches of samples, and tracks
 * the current finger midpoint. Add takes each two-pointer MotionEvent and appends its historical
 * positions to the batch. Once the batch holds more than the configured count, it sums the
 * per-sample changes to pick a movement; between classifications it keeps the latest deltas
 * against the previous sample. Clear starts a new gesture and resets the movement to unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;
using Java.Lang;

namespace Telrenex.Api.AndroidWrapper
{
    public class MotionDetector : Java.Lang.Object
    {
        #region Constants (4)

        /// <summary>
        /// Movement codes held in CurrentMovement; MotionUnkown means no batch has been classified
        /// since Clear.
        /// </summary>
        public static readonly int MotionUnkown = 0;
        public static readonly int MotionPinch = 1;
        public static readonly int MotionRotate = 2;
        public static readonly int MotionMove = 3;

        #endregion Constants

        #region Fields (9)

        private readonly int _sampleCount;
        private IList<Sample> _samples;
        private int _currentMovement;
        private Sample _previousSample;
        private float _angleDelta;
        private float _distanceDelta;
        private PointF _movementDelta = new PointF();
        private PointF _startCenter = new PointF();
        private PointF _center = new PointF();

        #endregion Fields

        #region Constructors (1)

        public MotionDetector(int sampleCount)
        {
            _sampleCount = sampleCount;
            Clear();
        }

        #endregion Constructors

        #region Properties (5)

        public int CurrentMovement
        {
            get { return _currentMovement; }
        }

        public PointF StartCenter
        {
            get { return _startCenter; }
        }

        public float AngleDelta
        {
            get { return _angleDelta; }
        }

        public PointF MovementDelta
        {
            get { return _movementDelta; }
        }

        public PointF Center
        {
            get { return _center; }
        }

        #endregion Properties

        #region Methods (4)

        // Public Methods (2) 

        internal void Clear()
        {
            // Resets the batch and the movement but keeps _previousSample and the last deltas, so
            // the next Add still diffs against the prior gesture's last sample.
            _samples = new List<Sample>();
            _currentMovement = MotionUnkown;
        }

        public void Add(MotionEvent e)
        {
            // let's assume we only have 2 pointers, rotation_image and pinch are not supported
            // for more pointers:
            if (e.PointerCount != 2)
            {
                // One or three-plus pointers leave every value unchanged.
                return;
            }

            // get _samples from past
            for (var i = 0; i < e.HistorySize; i++)
            {
                // Only historical points are batched; the current sample is compared with
                // _previousSample but never added to the batch.
                _samples.Add(new Sample(new PointF(e.GetHistoricalX(0, i), e.GetHistoricalY(0, i)),
                                        new PointF(e.GetHistoricalX(1, i), e.GetHistoricalY(1, i))));
            }

            // current sample
            var sample = new Sample(new PointF(e.GetX(0), e.GetY(0)), new PointF(e.GetX(1), e.GetY(1)));
            _center = sample.Center;

            // got enough _samples?
            if (_samples.Count > _sampleCount)
            {
                // With sampleCount 8, classification happens on the first Add that brings the
                // batch to nine or more samples, after which the batch restarts empty.
                DetectCurrentMovement();
                _samples.Clear();
            }
            else if (_previousSample != null)
            {
                // Skipped on the classifying call, where the deltas are left holding the batch's
                // last pair.
                ComputeDeltaValue(_previousSample, sample);
            }

            // set start value
            if (_currentMovement == MotionUnkown)
            {
                // Frozen once a movement is chosen, so StartCenter is the midpoint from the last
                // Add before classification.
                _startCenter = sample.Center;
            }

            _previousSample = sample;
        }

        // Private Methods (2) 

        private void ComputeDeltaValue(Sample previousSample, Sample currentSample)
        {
            _angleDelta = currentSample.Angle - previousSample.Angle;
            // Example: spacing growing from 100 to 110 px gives a distance delta of 8.
            _distanceDelta = (currentSample.Distance - previousSample.Distance) * 0.8f; // damping of scaling
            _movementDelta.X = currentSample.Center.X - previousSample.Center.X;
            _movementDelta.Y = currentSample.Center.Y - previousSample.Center.Y;
        }

        /// <summary>
        /// Sums the deltas over the batch and picks the largest of spacing change, center movement
        /// and angle change. Pixels are compared with radians, using the size of each sum
        /// regardless of its sign.
        /// </summary>
        private void DetectCurrentMovement()
        {
            // check if it is translation, scaling or rotation_image
            var angle = 0.0f;
            var distance = 0.0f;
            var movementDelta = new PointF(0.0f, 0.0f);

            var previous = _samples.FirstOrDefault();
            Sample current = null;
            for (var i = 1; i < _samples.Count; i++)
            {
                current = _samples[i];
                ComputeDeltaValue(previous, current);
                angle += _angleDelta;
                distance += _distanceDelta;
                movementDelta.X += _movementDelta.X;
                movementDelta.Y += _movementDelta.Y;
                previous = current;
            }

            if (current == null)
            {
                return;
            }

            // Move is kept until Clear. Pinch needs the summed spacing change to beat both center
            // shifts and the angle; otherwise rotate needs the angle to beat both shifts. Example:
            // distance 12, shifts (3,-5), angle 0.4 gives pinch.
            if (_currentMovement != MotionMove)
            {
                if ((System.Math.Abs(distance) > System.Math.Abs(movementDelta.X)) && (System.Math.Abs(distance) > System.Math.Abs(movementDelta.Y)) && (System.Math.Abs(distance) > System.Math.Abs(angle)))
                {
                    _currentMovement = MotionPinch;
                }
                else if (System.Math.Abs(angle) > System.Math.Abs(movementDelta.X) && System.Math.Abs(angle) > System.Math.Abs(movementDelta.Y))
                {
                    _currentMovement = MotionRotate;
                }
            }

            // A pinch or rotate from an earlier batch is kept when neither test passes, so those
            // never become Move; only an unknown movement falls through to Move.
            if (_currentMovement != MotionRotate && _currentMovement != MotionPinch)
            {
                _currentMovement = MotionMove;
            }

            _samples.Clear();
        }

        #endregion Methods
    }
}
