/*
 * Tracks the first two fingers by pointer id and reports how far their midpoint moved between Move
 * events to an IDragGestureListener. Down and the first PointerDown fix the two ids and the
 * starting midpoint. Each Move with both ids known computes the new midpoint, reports the change
 * when the fingers are close enough and exactly two are down, then stores that midpoint. Up,
 * PointerUp and Cancel release ids, so reporting pauses until a second finger is tracked again;
 * errors are logged and OnTouchEvent always returns true.
 */
using System;
using Android.Graphics;
using Android.Views;
using Zalvatia.Framework.Logging;
using Java.Lang;
using Telrenex.Api.ViewUtilities;
using Math = System.Math;

namespace Telrenex.Api.AndroidWrapper
{
    public class DragGestureDetector : Java.Lang.Object
    {
        #region Constants (3)

        private const int InvalidPointerId = -1;
        /// <summary>
        /// Pixel limit on both the horizontal and vertical finger spacing; wider pairs update the
        /// stored midpoint without being reported.
        /// </summary>
        private const int MaxFingerSpacing = 200;
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (DragGestureDetector));

        #endregion Constants

        #region Fields (5)

        private readonly IDragGestureListener _listener;
        private int _ptr1Id;
        private int _ptr2Id;
        private float _lastXPos;
        private float _lastYPos;

        #endregion Fields

        #region Constructors (1)
        public DragGestureDetector(IDragGestureListener listener)
        {
            _listener = listener;
            _ptr1Id = InvalidPointerId;
            _ptr2Id = InvalidPointerId;
        }

        #endregion Constructors

        #region Methods (2)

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

        // Private Methods (1) 

        private void HandleTouchEvent(MotionEvent e)
        {
            var action = e.ActionMasked;

            switch (action)
            {
                case MotionEventActions.Down:
                    _ptr1Id = e.GetPointerId(e.ActionIndex);
                    break;
                case MotionEventActions.PointerDown:
                    // Only the first extra finger becomes the second pointer; a third finger is
                    // ignored while two are tracked.
                    if (_ptr2Id != InvalidPointerId)
                        break;
                    _ptr2Id = e.GetPointerId(e.ActionIndex);
                    var p1X = e.GetX(e.FindPointerIndex(_ptr1Id));
                    var p1Y = e.GetY(e.FindPointerIndex(_ptr1Id));
                    var p2X = e.GetX(e.FindPointerIndex(_ptr2Id));
                    var p2Y = e.GetY(e.FindPointerIndex(_ptr2Id));

                    // Starting midpoint, so the first Move reports the shift from where the
                    // fingers landed.
                    _lastXPos = (p1X + p2X) / 2.0f;
                    _lastYPos = (p1Y + p2Y) / 2.0f;
                    break;

                case MotionEventActions.Move:
                    try
                    {
                        if (_ptr1Id != InvalidPointerId && _ptr2Id != InvalidPointerId)
                        {
                            float nPtr1X = e.GetX(e.FindPointerIndex(_ptr1Id));
                            float nPtr1Y = e.GetY(e.FindPointerIndex(_ptr1Id));
                            float nPtr2X = e.GetX(e.FindPointerIndex(_ptr2Id));
                            float nPtr2Y = e.GetY(e.FindPointerIndex(_ptr2Id));

                            var xPos = (nPtr1X + nPtr2X) / 2.0f;
                            var yPos = (nPtr1Y + nPtr2Y) / 2.0f;

                            var deltaX = (double)Math.Abs(nPtr2X - nPtr1X);
                            var deltaY = (double)Math.Abs(nPtr2Y - nPtr1Y);
                            
                            // Example: fingers at (100,300) and (250,320) are 150 and 20 px apart,
                            // both under 200, so the drag is reported.
                            if (_listener != null && deltaX < MaxFingerSpacing && deltaY < MaxFingerSpacing)
                            {
                                if (e.PointerCount == 2)
                                {
                                    // The delta is last minus current, so moving both fingers 10
                                    // px right gives deltaX -10.
                                    var currentDeltaX = _lastXPos - xPos;
                                    var currentDeltaY = _lastYPos - yPos;

                                    _listener.OnTwoFingerDrag(currentDeltaX, currentDeltaY);
                                }
                            }
                            // Stored even when nothing was reported, so a pair that comes back
                            // within range resumes from its current midpoint instead of jumping.
                            _lastXPos = xPos;
                            _lastYPos = yPos;
                        }
                    }
                    catch (IllegalArgumentException exception)
                    {
                        // On this exception the midpoint is not updated for the event, and the
                        // stack trace is printed rather than logged.
                        exception.PrintStackTrace();
                    }
                   
                    break;

                case MotionEventActions.Up:
                    // Only the first id needs resetting here; the second is cleared by the
                    // PointerUp that Android sends before the last finger's Up.
                    _ptr1Id = InvalidPointerId;
                    break;

                case MotionEventActions.PointerUp:
                    // Lifting a tracked finger clears the second id, promoting it to first when the
                    // first lifted, which stops drag reports until another finger lands.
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
                    _ptr1Id = InvalidPointerId;
                    _ptr2Id = InvalidPointerId;
                    break;
            }
        }

        #endregion Methods
    }
}
