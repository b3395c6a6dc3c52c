/*
 * Android fragment for the project details page. It inflates the details layout, then in
 * OnViewCreated finds each text or edit control and hands it the matching child view model exposed
 * by the page view model, so the controls take their content from those view models. The fields
 * keep the control references for the life of the view. OnResume and OnStop call SetupBinding and
 * ReleaseBinding as a matched pair.
 */
using Android.OS;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomEditText;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Projects;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List.Projects;

public class WorkManagerProjectDetailsFragment : PageFragment<PageWorkManagerProjectDetailsViewModelBase>
{
    /// <summary>
    /// Control references found in OnViewCreated. Text views and edit texts are kept apart by type,
    /// and each control is paired one to one with a view model property on the same subject, such
    /// as project name or file size.
    /// </summary>
    private CustomTextView   _projectNameCustomTextView;
    private CustomEditText   _projectDescriptionCustomEditText;
    private CustomEditText   _adressCustomEditText;
    private CustomEditText   _companyNameCustomEditText;
    private CustomEditText   _companyContactCustomEditText;
    private CustomTextView   _createdDateCustomTextView;
    private CustomEditText   _createdByCustomEditText;
    private CustomTextView   _modifiedDateCustomTextView;
    private CustomEditText   _modifiedByCustomEditText;
    private CustomTextView   _fileSizeCustomTextView;
    private CustomTextView   _sketchPlansNumberCustomTextView;
    private CustomTextView   _sketchOnPhotoNumberCustomTextView;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_workmanager_project_details, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        
        // ViewModel must already be set when the view is created, since every SetViewModel call
        // reads a child of it. If the layout lacks any of these ids, FindViewById returns null and
        // the SetViewModel call that follows fails.
        _projectNameCustomTextView = view.FindViewById<CustomTextView>(Resource.Id.projectNameTextView);
        _projectNameCustomTextView.SetViewModel(ViewModel.ProjectNameViewModel);
        _projectDescriptionCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.projectDescriptionEditText);
        _projectDescriptionCustomEditText.SetViewModel(ViewModel.ProjectDescriptionViewModel);
        _adressCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.adressEditText);
        _adressCustomEditText.SetViewModel(ViewModel.AdressViewModel);
        _companyNameCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.companyNameEditText);
        _companyNameCustomEditText.SetViewModel(ViewModel.CompanyNameViewModel);
        _companyContactCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.companyContactEditText);
        _companyContactCustomEditText.SetViewModel(ViewModel.CompanyContactViewModel);
        _createdDateCustomTextView = view.FindViewById<CustomTextView>(Resource.Id.createdDateTextView);
        _createdDateCustomTextView.SetViewModel(ViewModel.CreatedDateViewModel);
        _createdByCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.createdByEditText);
        _createdByCustomEditText.SetViewModel(ViewModel.CreatedByViewModel);
        _modifiedDateCustomTextView = view.FindViewById<CustomTextView>(Resource.Id.modifiedDateTextView);
        _modifiedDateCustomTextView.SetViewModel(ViewModel.ModifiedDateViewModel);
        _modifiedByCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.modifiedByEditText);
        _modifiedByCustomEditText.SetViewModel(ViewModel.ModifiedByViewModel);
        _fileSizeCustomTextView = view.FindViewById<CustomTextView>(Resource.Id.fileSizeTextView);
        _fileSizeCustomTextView.SetViewModel(ViewModel.FileSizeViewModel);
        _sketchPlansNumberCustomTextView = view.FindViewById<CustomTextView>(Resource.Id.sketchPlansTextView);
        _sketchPlansNumberCustomTextView.SetViewModel(ViewModel.SketchPlansNumberViewModel);
        _sketchOnPhotoNumberCustomTextView = view.FindViewById<CustomTextView>(Resource.Id.sketchOnPhotoTextView);
        _sketchOnPhotoNumberCustomTextView.SetViewModel(ViewModel.SketchOnPhotoNumberViewModel);
    }

    public override void OnResume()
    {
        // Binding is attached after the base resume and detached in OnStop before the base stop.
        // Any subscription added to SetupBinding needs its matching removal in ReleaseBinding.
        base.OnResume();
        SetupBinding();
    }

    public override void OnStop()
    {
        ReleaseBinding();
        base.OnStop();
    }

    private void SetupBinding()
    {
    }

    private void ReleaseBinding()
    {
    }
}
