/*
 * Shared base for tile grid pages. Subclasses create the RecyclerView, grid layout manager and
 * adapter in OnViewCreated and register this fragment as a global layout listener. On the first
 * layout pass, OnGlobalLayout sizes the tiles from the measured recycler view and only then
 * attaches the adapter.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement.Module.Home;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.Shared.Modules.Home;
using Zalvalix.Service.AppController.Modules.Home;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{
    public abstract class TilesFragment<TViewModel, TModel> : PageFragment<TViewModel>, ViewTreeObserver.IOnGlobalLayoutListener where TViewModel : PageTilesViewModelBase<TModel> where TModel : PageTilesModel
    { 
        protected HomeTilesAdapter _adapter;
        protected RecyclerView _recyclerView;
        protected GridLayoutManager _layoutManager;
        private const int CountRow = 3;

        protected abstract int GetLayoutId();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(GetLayoutId(), container, false);
        }

        /// <summary>
        /// When the screen startup tiles go on, we can refresh the items.
        /// </summary>
        public void UpdateHomeTiles(object sender, EventArgs e)
        {
            (Activity as ModuleActivity).RunOnUiThread(() => _adapter.NotifyDataSetChanged());
        }

        /// <summary>
        /// Set adapter with item count as measure.
        /// </summary>
        public void OnGlobalLayout()
        {
            var width = _recyclerView.MeasuredWidth;
            var height = _recyclerView.MeasuredHeight;

            // Subclasses can override CountRowOrColumn; the default is CountRow, which is 3.
            var rowOrColumnCount = CountRowOrColumn();

            // Horizontal grids split the width across columns and vertical ones split the height
            // across rows; -1 is MATCH_PARENT for the other side. For example, a height of 1200
            // with 3 rows gives tiles 400 high at full cell width.
            if (_layoutManager.Orientation == GridLayoutManager.Horizontal)
            {
                _adapter.ItemWidth = width / rowOrColumnCount;
                _adapter.ItemHeight = -1;
            }
            else
            {
                _adapter.ItemHeight = height / rowOrColumnCount;
                _adapter.ItemWidth = -1;
            }

            // Attached only now, because OnCreateViewHolder copies ItemWidth and ItemHeight into
            // each tile's layout parameters.
            _recyclerView.SetAdapter(_adapter);

            // Removed so the sizes are computed once; later layout passes keep them.
            _recyclerView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
        }

        protected virtual int CountRowOrColumn()
        {
            return CountRow;
        }

        public class TileSpanSizeLookup : GridLayoutManager.SpanSizeLookup
        {
            private readonly int _spanCount;
            private readonly IList<HomeTile> _tiles;
            private readonly bool _fillScreen;

            public TileSpanSizeLookup(IList<HomeTile> tiles, int spanCount, bool fillScreen = false) 
            {
                _tiles = tiles;
                _spanCount = spanCount;
                _fillScreen = fillScreen;
            }

            /// <summary>
            /// Without fillScreen, every tile spans one cell. With it, lists of 1, 2 or 3 tiles
            /// give each tile the full span, and with 5 tiles only the first does. On a 2-span grid
            /// that means one wide tile, then two rows of two.
            /// </summary>
            public override int GetSpanSize(int position)
            {
                var countTiles = _tiles.Count;
                if (_fillScreen)
                {
                    if (countTiles == 1 || countTiles == 2 || countTiles == 3 || (countTiles == 5 && position == 0))
                    {
                        return _spanCount;
                    }
                }

                return 1;
            }
        }
    }
}
