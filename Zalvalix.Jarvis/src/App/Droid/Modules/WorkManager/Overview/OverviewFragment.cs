/*
 * Builds the work manager start page: title texts, a row of category tiles inflated once per view,
 * and a two-column grid of recent items. On each resume the view model is asked to update its
 * recents and the current items are shown. When the view model raises ItemsChanged, the list is
 * rebuilt on the UI thread. Each rebuild clears the adapter, inserts every item in order, and
 * shows the no-recents text only when the list is empty.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Adapters;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.Overview;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.Overview
{
    /// <summary>
    /// Work manager start page: the category tiles (all, projects, sketch on photo, plans) and the
    /// recently opened items, which the view model rebuilds on a worker when the recents change.
    /// </summary>
    public class OverviewFragment : PageFragment<PageWorkManagerOverviewViewModelBase>
    {
        /// <summary>
        /// Created in OnViewCreated; ShowRecents returns early while it is null.
        /// </summary>
        private WorkManagerListAdapter _recentsAdapter;
        private TextView _noRecentsTextView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_workmanager_overview, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            view.FindViewById<TextView>(Resource.Id.CategoriesTitle).Text = ViewModel.CategoriesTitle;
            view.FindViewById<TextView>(Resource.Id.RecentsTitle).Text = ViewModel.RecentsTitle;
            _noRecentsTextView = view.FindViewById<TextView>(Resource.Id.NoRecentsText);
            _noRecentsTextView.Text = ViewModel.NoRecentsAvailableTxt;

            var categories = view.FindViewById<LinearLayout>(Resource.Id.CategoryList);
            var inflater = LayoutInflater.From(view.Context);
            // Tiles are built once per created view from CategoryTiles; they are not refreshed on
            // resume.
            foreach (var tile in ViewModel.CategoryTiles)
            {
                var tileView = inflater.Inflate(Resource.Layout.home_tiles_item, categories, false);
                tileView.FindViewById<TextView>(Resource.Id.home_tile_label).Text = tile.Text;
                // A value of 0 or less leaves the layout's own image in place.
                if (tile.ImageResource > 0)
                {
                    tileView.FindViewById<ImageView>(Resource.Id.home_tile_image).SetImageResource(tile.ImageResource);
                }

                var categoryTile = tile;
                // Each tile's click invokes that tile's own Action; a null Action makes the click
                // do nothing.
                tileView.Click += (sender, args) => categoryTile.Action?.Invoke();
                categories.AddView(tileView);
            }

            var recents = view.FindViewById<RecyclerView>(Resource.Id.rvRecents);
            _recentsAdapter = new WorkManagerListAdapter();
            // The recents grid uses two columns.
            recents.SetLayoutManager(new GridLayoutManager(Activity, 2));
            recents.SetAdapter(_recentsAdapter);
        }

        public override void OnResume()
        {
            base.OnResume();
            // The items are shown at once as they stand. When the view model later raises
            // ItemsChanged, they are shown again.
            ViewModel.UpdateRecents();
            ShowRecents();
        }

        protected override void SetupBinding()
        {
            ViewModel.ItemsChanged += OnItemsChanged;
        }

        protected override void ReleaseBinding()
        {
            ViewModel.ItemsChanged -= OnItemsChanged;
        }

        private void OnItemsChanged(object sender, EventArgs e)
        {
            // The tiles are built on a worker task.
            Activity?.RunOnUiThread(ShowRecents);
        }

        private void ShowRecents()
        {
            // ViewModel or its Items may be null, or the adapter may not exist yet; in each case
            // the list is left unchanged.
            var items = ViewModel?.Items;
            if (items == null || _recentsAdapter == null)
            {
                return;
            }

            // The list is rebuilt in full each time. For example, three items are inserted at
            // positions 0, 1 and 2 in the view model's order.
            _recentsAdapter.Clear();
            for (var i = 0; i < items.Count; i++)
            {
                _recentsAdapter.InsertItem(i, items[i]);
            }

            // The no-recents text is visible only when Count is 0 and hidden otherwise.
            _noRecentsTextView.Visibility = items.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
