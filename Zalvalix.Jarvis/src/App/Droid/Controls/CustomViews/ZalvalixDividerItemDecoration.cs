/*
 * Item decoration that reserves space below each list item and paints a divider drawable into that
 * space, leaving out the last item.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Zalvalix.Jarvis.App.Droid.Controls.CustomViews
{
    /// <summary>
    /// Draws the given drawable as a horizontal divider under every item of a vertical list but
    /// the last one.
    /// </summary>
    public class ZalvalixDividerItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly Drawable _divider;

        public ZalvalixDividerItemDecoration(Drawable divider)
        {
            _divider = divider;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);

            // A null drawable reserves no gap at all. The item at adapter position ItemCount - 1
            // gets no gap either; for example, with 5 items, position 4 gets none.
            if (_divider == null || parent.GetChildAdapterPosition(view) == state.ItemCount - 1)
            {
                return;
            }

            outRect.Bottom = _divider.IntrinsicHeight;
        }

        public override void OnDraw(Canvas c, RecyclerView parent, RecyclerView.State state)
        {
            if (_divider == null)
            {
                return;
            }

            var left = parent.PaddingLeft;
            var right = parent.Width - parent.PaddingRight;

            // Stopping at ChildCount - 1 skips the last attached child, which is the last visible
            // view and not always the adapter's last item.
            for (var i = 0; i < parent.ChildCount - 1; i++)
            {
                var child = parent.GetChildAt(i);
                var top = child.Bottom;
                var bottom = top + _divider.IntrinsicHeight;
                _divider.SetBounds(left, top, right, bottom);
                _divider.Draw(c);
            }
        }
    }
}
