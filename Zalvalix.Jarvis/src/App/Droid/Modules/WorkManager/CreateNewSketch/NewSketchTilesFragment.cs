/*
 * Tile grid fragment for the create-new-sketch page, built on the shared home tiles layout.
 * OnViewCreated sets the title from the view model and builds a two-column grid, whose span lookup
 * receives the tiles and the column count. While resumed, the fragment refreshes the adapter and
 * listens for tile updates from the view model.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.Jarvis.App.Droid.Modules.Home;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Service.AppController.Modules.WorkManager;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.CreateNewSketch;

public class NewSketchTilesFragment : TilesFragment<PageNewSketchTilesViewModelBase, PageNewSketchTilesModel>, ViewTreeObserver.IOnGlobalLayoutListener
{
    protected override int GetLayoutId() => Resource.Layout.fragment_og_home_tiles;

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
        var titleText = view.FindViewById<TextView>(Resource.Id.title);
        titleText.Text = ViewModel.TitleText;

        _layoutManager = new GridLayoutManager(Activity, 2);
        _adapter = new HomeTilesAdapter(ViewModel.HomeTiles, AppContext.TextLocalization);
        _layoutManager.SetSpanSizeLookup(new TileSpanSizeLookup(ViewModel.HomeTiles, _layoutManager.SpanCount, false));

        _recyclerView.HasFixedSize = true;
        _recyclerView.SetLayoutManager(_layoutManager);
        _recyclerView.ViewTreeObserver.AddOnGlobalLayoutListener(this);
    }

    public override void OnResume()
    {
        base.OnResume();
        // Refreshing on each resume redraws tiles that changed while the fragment was paused and
        // not subscribed.
        _adapter.NotifyDataSetChanged();
        ViewModel.UpdateHomeTiles += UpdateHomeTiles;
    }

    public override void OnPause()
    {
        base.OnPause();
        ViewModel.UpdateHomeTiles -= UpdateHomeTiles;
    }
}
