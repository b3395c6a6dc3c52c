/*
 * A touch listener that raises ClickEvent when a touch is released within 200 pixels of where it
 * went down, on both axes. It returns false for every event, so the touch is never consumed and
 * other handling of it continues.
 */
using Android.Content;
using Android.Views;
using System;
using View = Android.Views.View;

namespace Zalvalix.Jarvis.App.Droid.Controls.Belnodex
{
    public class SketchClickListener : Java.Lang.Object, View.IOnTouchListener
    {
        private const int ClickActionThreshold = 200;

        /// <summary>
        /// Down position is kept until the matching Up arrives; a touch that moves but ends nearby
        /// still counts as a click.
        /// </summary>
        private float startX;
        private float startY;

        public event EventHandler ClickEvent;
        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    startX = e.GetX();
                    startY = e.GetY();
                    break;
                case MotionEventActions.Up:
                    var endX = e.GetX();
                    var endY = e.GetY();
                    if (IsAClick(startX, endX, startY, endY))
                    {
                        ClickEvent?.Invoke(this, EventArgs.Empty);
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// The limit is inclusive on each axis. Example: down at (10, 10) and up at (150, 260)
        /// gives dx 140 and dy 250; dy is over 200, so this is not a click.
        /// </summary>
        private bool IsAClick(float startX, float endX, float startY, float endY)
        {
            var differenceX = Math.Abs(startX - endX);
            var differenceY = Math.Abs(startY - endY);

            return !(differenceX > ClickActionThreshold || differenceY > ClickActionThreshold);
        }
    }
}
