/*
 * Sketch-on-photo list fragment on the shared list layout. It gives the base class its title view,
 * hides the add project button, and binds and shows the new sketch button.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Sketches;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List.Sketches;

public class WorkManagerSketchOnPhotoListFragment : WorkManagerListFragment<PageWorkManagerSketchOnPhotoListViewModelBase>
{
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_all_list, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        _title = view.FindViewById<TextView>(Resource.Id.list_title);
        // Gone removes the add project button from the layout entirely rather than leaving a blank
        // space.
        view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.add_project_button).Visibility = ViewStates.Gone;

        var newSketchButton = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.new_sketch_button);
        newSketchButton.SetViewModel(ViewModel.BtnNewSketch);
        // Visibility is set explicitly, so the button appears regardless of its default in the
        // layout.
        newSketchButton.Visibility = ViewStates.Visible;
    }
}
