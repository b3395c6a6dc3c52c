using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Localization;
using Zalvalix.DataModel.ApplicationManagement.Module.Home;
using Zalvalix.Jarvis.Shared.Configuration;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{
    /// <summary>
    /// Adapter class for displaying tile-based home screen items in a RecyclerView.
    /// Handles layout setup, view holder management, and resizing tiles dynamically.
    /// </summary>
    public class HomeTilesAdapter : RecyclerView.Adapter
    {
        private readonly IList<HomeTile> _items;
        private ITextLocalization _textLocalization;

        /// <summary>
        /// Sets the width for each tile item (used in horizontal layout).
        /// </summary>
        public int ItemWidth { get; set; }

        /// <summary>
        /// Sets the height for each tile item (used in vertical layout).
        /// </summary>
        public int ItemHeight { get; set; }

        public HomeTilesAdapter(IList<HomeTile> items, ITextLocalization textLocalization)
        {
            // The list is kept by reference, so changes to it show after NotifyDataSetChanged
            // without a new adapter.
            _items = items;
            _textLocalization = textLocalization;
        }

        /// <summary>
        /// Binds data to the view holder at the specified position.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Positions outside the list are skipped and leave the holder as it was.
            if ((position >= 0) && (position < _items.Count))
            {
                try
                {
                    (holder as HomeTilesViewHolder).SetModel(_items[position]);
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    // Rethrown with the position and count so a list that changed during binding
                    // can be traced.
                    throw new Exception($"Position: {position}, items.Count: {_items.Count}", ex);
                }
            }
        }

        /// <summary>
        /// Cleans up image resources when a view is detached to avoid memory leaks.
        /// </summary>
        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);

            var vh = holder as HomeTilesViewHolder;
            var ohvh = holder as HomeTilesViewHolder;
            // Holders of other types are left as they are.
            if (!(holder is HomeTilesViewHolder))
            {
                return;
            }

            // Releasing both drawables when a tile leaves the window lets its bitmaps be freed;
            // SetModel sets them again when the tile is attached again.
            ohvh.BannerImage?.SetImageDrawable(null);

            if (vh == null)
            {
                return;
            }

            vh.Image?.SetImageDrawable(null);
        }

        /// <summary>
        /// Restores the tile content when a view is attached to the window again.
        /// </summary>
        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);

            var vh = holder as HomeTilesViewHolder;
            var position = vh?.AdapterPosition ?? -1;
            if ((vh != null) && (position >= 0) && (position < _items.Count))
            {
                vh.SetModel(_items[position]);
            }
        }

        /// <summary>
        /// Creates a new view holder for a tile, and applies layout parameters.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.home_tiles_item, parent, false);
            var lp = itemView.LayoutParameters;
            // A value of -1 equals MATCH_PARENT in Android layout params, so the side not set by
            // OnGlobalLayout fills the parent.
            lp.Width = ItemWidth;
            lp.Height = ItemHeight;
            return new HomeTilesViewHolder(itemView, _textLocalization);
        }

        /// <summary>
        /// Gets the total number of items in the data set.
        /// </summary>
        public override int ItemCount => _items.Count;
    }
}
