/*
 * Measures how two tracked fingers turn and reports each step's change to an
 * IRotationGestureListener. The first PointerDown stores both starting positions and resets the
 * stored angle. Each Move with both ids known computes the current pair's angle against those
 * starts through RotationGestureUtility, reports its relative change from the previous Move's
 * angle, and stores it. Lifted fingers release ids as in the drag detector; errors are logged and
 * OnTouchEvent always returns true.
 */
using System;
using Android.Views;
using Zalvatia.Framework.Logging;
using Java.Lang;
using Math = System.Math;
using Telrenex.Api.Service;
using Telrenex.Api.ViewUtilities;

namespace Telrenex.Api.AndroidWrapper
{
    public class RotationGestureDetector : Java.Lang.Object
    {
        private const int InvalidPointerId = -1;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (RotationGestureDetector));

        private float _p2XStart;
        private float _p2YStart;

        private float _p1XStart;
        private float _p1YStart;

        private int _ptr1Id;
        private int _ptr2Id;

        private double _angle;

        private readonly IRotationGestureListener _listener;

        public RotationGestureDetector(IRotationGestureListener listener)
        {
            _listener = listener;
            _ptr1Id = InvalidPointerId;
            _ptr2Id = InvalidPointerId;
        }

        #region Methods (1) 

        // Public Methods (1) 

        public bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                HandleTouchEvent(e);
            }
            catch (System.Exception ex)
            {
                Logger.Error("Failed to handle touch event", ex);
            }
            return true;
        }

        #endregion Methods

        private void HandleTouchEvent(MotionEvent e)
        {
            var action = e.ActionMasked;

            switch (action)
            {
                case MotionEventActions.Down:
                    _ptr1Id = e.GetPointerId(e.ActionIndex);
                    break;
                case MotionEventActions.PointerDown:
                    // A third finger does not replace the tracked pair or its start positions.
                    if (_ptr2Id != InvalidPointerId)
                        break;
                    _ptr2Id = e.GetPointerId(e.ActionIndex);
                    _p1XStart = e.GetX(e.FindPointerIndex(_ptr1Id));
                    _p1YStart = e.GetY(e.FindPointerIndex(_ptr1Id));
                    _p2XStart = e.GetX(e.FindPointerIndex(_ptr2Id));
                    _p2YStart = e.GetY(e.FindPointerIndex(_ptr2Id));
                    // Start value for GetRelativeChange, so the first Move reports change from the
                    // landing position.
                    _angle = 0;
                    break;

                case MotionEventActions.Move:
                    if (_ptr1Id != InvalidPointerId && _ptr2Id != InvalidPointerId)
                    {
                        var p1X = e.GetX(e.FindPointerIndex(_ptr1Id));
                        var p1Y = e.GetY(e.FindPointerIndex(_ptr1Id));
                        var p2X = e.GetX(e.FindPointerIndex(_ptr2Id));
                        var p2Y = e.GetY(e.FindPointerIndex(_ptr2Id));

                        var angle = RotationGestureUtility.CalculateAngle(
                            _p1XStart,
                            _p1YStart,
                            _p2XStart,
                            _p2YStart, p1X, p1Y, p2X, p2Y
                            );

                        if (_listener != null)
                        {
                            var angleDelta = RotationGestureUtility.GetRelativeChange(_angle, angle);
                            _listener.OnRotate(angleDelta);
                        }

                        // Updated even without a listener, keeping the next delta relative to the
                        // latest event.
                        _angle = angle;
                    }

                    break;

                case MotionEventActions.Up:
                    // The second id is already cleared by the PointerUp that precedes the last
                    // finger's Up.
                    _ptr1Id = InvalidPointerId;
                    break;

                case MotionEventActions.PointerUp:
                    // Like the drag detector, lifting a tracked finger clears the second id,
                    // promoting it to first when the first lifted.
                    var upId = e.GetPointerId(e.ActionIndex);
                    if (upId == _ptr1Id)
                    {
                        _ptr1Id = _ptr2Id;
                        _ptr2Id = InvalidPointerId;
                    }
                    else if (upId == _ptr2Id)
                        _ptr2Id = InvalidPointerId;
                    break;

                case MotionEventActions.Cancel:
                    // Both ids are dropped; start positions are refreshed on the next first
                    // PointerDown.
                    _ptr1Id = InvalidPointerId;
                    _ptr2Id = InvalidPointerId;
                    break;
            }
        }
    }
}
