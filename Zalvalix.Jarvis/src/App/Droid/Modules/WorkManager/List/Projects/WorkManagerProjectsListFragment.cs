/*
 * Projects list fragment on the shared list layout. It gives the base class its title view and
 * binds the add project button, which keeps whatever visibility the layout gives it.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Projects;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List.Projects;

public class WorkManagerProjectsListFragment : WorkManagerListFragment<PageWorkManagerProjectsListViewModelBase>
{
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_all_list, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        
        _title = view.FindViewById<TextView>(Resource.Id.list_title);
        var addProjectButton = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.add_project_button);
        // Unlike the other list fragments here, this one leaves the new sketch button untouched.
        addProjectButton.SetViewModel(ViewModel.BtnAddProject);
    }
}
