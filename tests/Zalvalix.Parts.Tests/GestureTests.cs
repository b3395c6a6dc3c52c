/*
 * Tests the two-finger drag detector against a sequence of touch events. Drags records every delta
 * the detector reports.
 */
using System.Collections.Generic;
using Android.Views;
using Telrenex.Api.AndroidWrapper;
using Telrenex.Api.ViewUtilities;

namespace Zalvalix.Parts.Tests
{
    public class GestureTests
    {
        class Drags : IDragGestureListener
        {
            public readonly List<(double, double)> Seen = new List<(double, double)>();
            public void OnTwoFingerDrag(double deltaX, double deltaY) => Seen.Add((deltaX, deltaY));
        }

        static MotionEvent Touch(MotionEventActions action, float x1, float y1) => MotionEvent.Obtain(action, new[] { x1 }, new[] { y1 });
        /// <summary>
        /// The first finger's coordinates go at index 0 and the second finger's at index 1 of each
        /// array.
        /// </summary>
        static MotionEvent Touch(MotionEventActions action, float x1, float y1, float x2, float y2) =>
            MotionEvent.Obtain(action, new[] { x1, x2 }, new[] { y1, y2 });

        [Fact]
        public void TwoCloseFingersMovingTogetherReportTheMidpointStepAndWideFingersReportNothing()
        {
            var drags = new Drags();
            var detector = new DragGestureDetector(drags);

            detector.OnTouchEvent(Touch(MotionEventActions.Down, 100, 200));
            // 0x100 puts pointer index 1 into the action's pointer-index bits, so this reads as
            // the second finger going down.
            detector.OnTouchEvent(Touch((MotionEventActions)((int)MotionEventActions.PointerDown | 0x100), 100, 200, 140, 260));
            // Both fingers move by (10, 5), and so does their midpoint; the detector is expected
            // to report that step negated, as (-10, -5).
            detector.OnTouchEvent(Touch(MotionEventActions.Move, 110, 205, 150, 265));
            // The second finger jumps far from the first, and this move must report nothing.
            detector.OnTouchEvent(Touch(MotionEventActions.Move, 110, 205, 400, 265));

            Assert.Equal(new[] { (-10.0, -5.0) }, drags.Seen);
        }
    }
}
