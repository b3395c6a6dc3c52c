using System;
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews
{
    /// <summary>
    /// Recycler view that shares the screen with NumberOfLists - 1 other lists in the same dialog:
    /// its height is capped at half the screen height divided among the lists.
    /// </summary>
    public class CustomRecyclerView : RecyclerView
    {
        private int _numberOfLists = 1;

        public CustomRecyclerView(Context context) : base(context) { }
        public CustomRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CustomRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        /// <summary>
        /// How many lists the dialog shows together; at least one.
        /// </summary>
        public int NumberOfLists
        {
            get => _numberOfLists;
            set
            {
                _numberOfLists = Math.Max(1, value);
                RequestLayout();
            }
        }

        protected override void OnMeasure(int widthSpec, int heightSpec)
        {
            var maxHeight = Resources.DisplayMetrics.HeightPixels / (2 * _numberOfLists);
            var cappedHeightSpec = MeasureSpec.MakeMeasureSpec(maxHeight, MeasureSpecMode.AtMost);

            base.OnMeasure(widthSpec, cappedHeightSpec);
        }
    }
}
