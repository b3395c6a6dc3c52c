/*
 * Project list fragment on the shared list layout. It wires the add project and new sketch buttons
 * to their view models but shows only the new sketch button. While resumed, it refreshes the title
 * through the base TitleChanged whenever the view model raises TitleChanged.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Projects;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List.Projects;

public class WorkManagerProjectFragment : WorkManagerListFragment<PageWorkManagerProjectViewModelBase>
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
        addProjectButton.SetViewModel(ViewModel.BtnAddProject);
        // The add project button still gets its view model but is hidden, so it stays out of the
        // layout.
        addProjectButton.Visibility = ViewStates.Gone;
        
        var newSketchButton = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.new_sketch_button);
        newSketchButton.SetViewModel(ViewModel.BtnNewSketch);
        newSketchButton.Visibility = ViewStates.Visible;
    }

    public override void OnResume()
    {
        base.OnResume();
        // The screen is reported under the name NewProject each time the fragment resumes.
        SetFirebaseCurrentScreen("NewProject");
        
        ViewModel.TitleChanged += OnTitleChanged;
    }

    public override void OnPause()
    {
        base.OnPause();
        ViewModel.TitleChanged -= OnTitleChanged;
    }

    public void OnTitleChanged(object sender, EventArgs args)
    {
        TitleChanged();
    }
}
