/*
 * Shows a grid of P2P tiles, set up the same way as the home screen. OnViewCreated builds a
 * two-span grid and an adapter over the view model's HomeTiles, and the base OnGlobalLayout later
 * sizes the tiles and attaches the adapter. CountRowOrColumn is not overridden, so tiles are sized
 * by the base default of three rows or columns.
 */
using Zalvalix.Jarvis.Shared.Modules.Home;
using Android.Views;
using Zalvalix.Service.AppController.Modules.Home;
using AndroidX.RecyclerView.Widget;
using Android.OS;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{
    /// <summary>
    /// P2P TileFragment class that represents the fragment for displaying a grid of tiles.
    /// </summary>
    public class P2PTileFragment : TilesFragment<PageP2PTilesViewModelBase, PageP2PTilesModel>
    {
        /// <summary>
        /// Returns the layout resource ID of the fragment.
        /// </summary>
        protected override int GetLayoutId()
        {
            return Resource.Layout.page_p2p_tiles;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);

            // Landscape scrolls the grid sideways and portrait scrolls it up and down. In both
            // cases 2 is the span count, the number of rows or columns across the scroll
            // direction.
            if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                _layoutManager = new GridLayoutManager(Activity, 2, GridLayoutManager.Horizontal, false);
            }
            else
            {
                _layoutManager = new GridLayoutManager(Activity, 2, GridLayoutManager.Vertical, false);
            }

            _adapter = new HomeTilesAdapter(ViewModel.HomeTiles, AppContext.TextLocalization);

            // With no fillScreen argument, each tile gets a span of one.
            _layoutManager.SetSpanSizeLookup(new TileSpanSizeLookup(ViewModel.HomeTiles, _layoutManager.SpanCount));

            _recyclerView.HasFixedSize = true;
            _recyclerView.SetLayoutManager(_layoutManager);
            // The adapter is not attached here; the global layout callback attaches it once the
            // recycler view has been measured.
            _recyclerView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
        }

        /// <summary>
        /// When the fragment resumes.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            _adapter.NotifyDataSetChanged();
            // Subscribing here and unsubscribing in OnPause keeps one handler attached while the
            // page is visible, so a later resume does not add a second one.
            ViewModel.UpdateHomeTiles += UpdateHomeTiles;
        }

        /// <summary>
        /// When the fragment pauses.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            ViewModel.UpdateHomeTiles -= UpdateHomeTiles;
        }
    }
}
