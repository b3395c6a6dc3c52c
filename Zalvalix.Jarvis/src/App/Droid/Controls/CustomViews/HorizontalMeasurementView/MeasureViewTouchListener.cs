/*
 * Touch listener that tells a tap from a drag. It records the press position and reports every
 * lift through OnUpAction. It reports a move through OnMoveAction only once the pointer has left a
 * square of DragOffset pixels around that position. It returns true for every event it is given.
 */
using System;
using Android.Content.Res;
using Android.Views;
using Java.Lang;
using Exception = System.Exception;
using Math = System.Math;
using System.Text.RegularExpressions;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews.HorizontalMeasurementView
{
    public class MeasureViewTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        static readonly Regex rxNonDigits = new Regex(@"[^\d.]+");
        
        /// <summary>
        /// Half the side of the dead zone, in pixels. After a press at x=100, moves with x from 50
        /// to 150 inclusive, and a y within the same range, are ignored.
        /// </summary>
        private const int DragOffset = 50;
        public Action OnUpAction { get; set; }
        public Action<View> OnMoveAction { get; set; }
        float startX, startY;

        public bool OnTouch(View? v, MotionEvent? e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    startX = e.GetX();
                    startY = e.GetY();
                    v.BuildDrawingCache();
                    break;

                case MotionEventActions.Up:
                    // Fires on every lift, whether or not a move was reported before it.
                    OnUpAction?.Invoke();
                    break;

                case MotionEventActions.Move:
                    if (e.GetX() > startX + DragOffset || e.GetX() < startX - DragOffset ||
                        e.GetY() < startY - DragOffset || e.GetY() > startY + DragOffset)
                    {
                        if(v != null)
                        {
                            // Fires on every Move event past the threshold, not once per drag.
                            OnMoveAction?.Invoke(v);
                        }
                    }

                    break;
            }

            // Returning true claims the gesture, so the later Move and Up events keep arriving
            // here.
            return true;
        }
    }
}
