/*
 * Hosts the settings selection list. It inflates the page layout, then sets up its RecyclerView as
 * a vertical list with a divider decoration and a SettingsSelectionAdapter that reads the options
 * and the selection from this page's view model.
 */
using Android.OS;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.Selection
{
    public class SettingsSelectionFragment : PageFragment<PageSettingsSelectionViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.settings_selection_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var rv = (RecyclerView)view.FindViewById(Resource.Id.recyclerView);
            var itemDecoration = new ZalvalixDividerItemDecoration(ContextCompat.GetDrawable(Activity, Resource.Drawable.divider));
            rv.AddItemDecoration(itemDecoration);

            var viewManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);

            // HasFixedSize is false, so the RecyclerView does not assume its own size stays the
            // same when the adapter content changes.
            rv.HasFixedSize = false;
            rv.SetLayoutManager(viewManager);

            var newAdapter = new SettingsSelectionAdapter(ViewModel);

            rv.SetAdapter(newAdapter);
        }
    }
}
