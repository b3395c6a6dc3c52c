/*
 * List fragment for all work manager items on the shared list layout. It gives the base class its
 * title view and hides the add project button.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.All;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List.All;

public class WorkManagerAllListFragment : WorkManagerListFragment<PageWorkManagerAllListViewModelBase>
{
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_all_list, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        _title = view.FindViewById<TextView>(Resource.Id.list_title);
        // Gone, rather than Invisible, means the hidden button also takes no space in the list
        // layout.
        view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.add_project_button).Visibility = ViewStates.Gone;
    }
}
