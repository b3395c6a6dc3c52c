/*
 * Drives a project details page: it fills field view models from the page model, copies edits back
 * into that model, and saves it before navigating away. The constructor builds the toolbar and
 * keeps the up button. SetModel builds one child view model per field and sets the up button's
 * text. SetupBinding then attaches change handlers to the six editable fields, so it must follow
 * SetModel. Both the up button and a back press run the same save-and-navigate path, which picks
 * the target page from the model's caller type.
 */
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using System;
using Zalvalix.Common.Droid.Helper;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Projects
{
    public class PageWorkManagerProjectDetailsViewModelBase : PageViewModel<IPageWorkManagerProjectDetailsModel>
    {
        /// <summary>
        /// Filled once by the static constructor, through DistoApplication.AddStoragePermissions,
        /// and shared by every instance.
        /// </summary>
        public static readonly IList<string> Permissions;

        /// <summary>
        /// The runtime runs this once, before the type is first used, so Permissions is filled
        /// before any caller can read it.
        /// </summary>
        static PageWorkManagerProjectDetailsViewModelBase()
        {
            Permissions = new List<string>();
            App.Droid.DistoApplication.AddStoragePermissions(Permissions);
        }

        /// <summary>
        /// Each label is looked up on every read and never cached, so it follows the current
        /// localization.
        /// </summary>
        public string NameTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.project_name"); }
        }

        public string DescriptionTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.project_description"); }
        }

        public string AdressTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.adress"); }
        }

        public string ClientTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.client"); }
        }

        public string CompanyTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.client_company"); }
        }

        public string ContactNameTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.client_contact_name"); }
        }

        public string CreatedTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.created"); }
        }

        public string DateTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.created_date"); }
        }

        public string ByTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.last_modified_by"); }
        }

        public string LastModifiedTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.last_modified"); }
        }

        public string FileTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.file_overview"); }
        }

        public string SizeTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.file_size"); }
        }

        public string NumberOfPlansTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.number_sketch_plans"); }
        }

        public string NumberOfSketchOnPhotoTitle
        {
            get { return TextLocalization.GetLocalizedText("work_manager.project_details.number_sketch_on_photo"); }
        }

        /// <summary>
        /// This and the field view models below stay null until SetModel runs, so a view bound
        /// before then gets null.
        /// </summary>
        private TextViewViewModelBase _projectNameViewModel;
        public TextViewViewModelBase ProjectNameViewModel => _projectNameViewModel;

        private EditTextViewModelBase _projectDescriptionViewModel;
        public EditTextViewModelBase ProjectDescriptionViewModel => _projectDescriptionViewModel;

        private EditTextViewModelBase _adressViewModel;
        public EditTextViewModelBase AdressViewModel => _adressViewModel;

        private EditTextViewModelBase _companyNameViewModel;
        public EditTextViewModelBase CompanyNameViewModel => _companyNameViewModel;

        private EditTextViewModelBase _companyContactViewModel;
        public EditTextViewModelBase CompanyContactViewModel => _companyContactViewModel;

        private TextViewViewModelBase _createdDateViewModel;
        public TextViewViewModelBase CreatedDateViewModel => _createdDateViewModel;

        private EditTextViewModelBase _createdByViewModel;
        public EditTextViewModelBase CreatedByViewModel => _createdByViewModel;

        private TextViewViewModelBase _modifiedDateViewModel;
        public TextViewViewModelBase ModifiedDateViewModel => _modifiedDateViewModel;

        private EditTextViewModelBase _modifiedByViewModel;
        public EditTextViewModelBase ModifiedByViewModel => _modifiedByViewModel;

        private TextViewViewModelBase _fileSizeViewModel;
        public TextViewViewModelBase FileSizeViewModel => _fileSizeViewModel;

        private TextViewViewModelBase _sketchPlansNumberViewModel;
        public TextViewViewModelBase SketchPlansNumberViewModel => _sketchPlansNumberViewModel;

        private TextViewViewModelBase _sketchOnPhotoNumberViewModel;
        public TextViewViewModelBase SketchOnPhotoNumberViewModel => _sketchOnPhotoNumberViewModel;

        /// <summary>
        /// Created in the constructor with empty text. SetModel later sets its TextId, because the
        /// label depends on the model's caller type.
        /// </summary>
        private readonly ToolbarImageTextItemViewModel _uppToolbarItem;

        public PageWorkManagerProjectDetailsViewModelBase()
        {
            // The title is a full-width centre item. The up button takes position 1 on the left.
            ToolbarViewModel viewModel = new ToolbarViewModel();
            viewModel.AddCenterItem(new ToolbarTextItemViewModelBase(1, @"work_manager.project_details"){IsFullWidth = true});
            _uppToolbarItem = GetToolbarUppButton(1, string.Empty);
            viewModel.AddLeftItem(_uppToolbarItem);

            Toolbar.SetViewModel(viewModel);
        }

        /// <summary>
        /// Returning true consumes the back press, so defaultBackPressAction is never called. Back
        /// therefore saves and navigates exactly as the up button does.
        /// </summary>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            ProjectDetailsConfirmAction();
            return true;
        }

        protected ToolbarImageTextItemViewModel GetToolbarUppButton(int position,  string text)
        {
            return new ToolbarImageTextItemViewModel(position, text, GetImageId("ic_left"))
            {
                Action = ProjectDetailsConfirmAction
            };
        }

        /// <summary>
        /// Saves first, so edits the text handlers copied into Model persist before the page
        /// changes. The args carry the item and the caller type. Document goes to the document
        /// page, Project to the project list, and AllList to the all-items list. Any other caller
        /// type falls through to PageWorkManagerProjectModel.
        /// </summary>
        protected void ProjectDetailsConfirmAction()
        {
            Model.SaveChanges();
            ViewHelper.CloseKeyboard();
            WorkManagerProjectArgs args = new WorkManagerProjectArgs(Model.Item, Model.CallerType);

            if (Model.CallerType == WorkManagerListType.Document)
            {
                AppContext.TryActivatePage(typeof(PageDocumentModel), args, true);
                return;
            }

            if (Model.CallerType == WorkManagerListType.Project)
            {
                AppContext.TryActivatePage(typeof(PageWorkManagerProjectListModel), args, true);
                return;
            }

            if (Model.CallerType == WorkManagerListType.AllList)
            {
                AppContext.TryActivatePage(typeof(PageWorkManagerAllListModel), args, true);
                return;
            }

            AppContext.TryActivatePage(typeof(PageWorkManagerProjectModel), args, true);
        }

        /// <summary>
        /// base.SetModel must run first so Model refers to the new model. Each call replaces all
        /// field view models with new instances. Read-only values use TextViewViewModelBase with
        /// their raw text. Editable values are filtered through ModifyEditTxt and get the
        /// "empty.text" hint with the app's default background turned off.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);

            _projectNameViewModel = new TextViewViewModelBase(){Text = Model.ProjectName};
            _projectDescriptionViewModel = new EditTextViewModelBase(){Text = ModifyEditTxt(Model.ProjectDescription), Hint = @"empty.text", UseZalvalixAppDefaultBackground = false};
            _adressViewModel = new EditTextViewModelBase(){Text = ModifyEditTxt(Model.Adress), Hint = @"empty.text", UseZalvalixAppDefaultBackground = false};
            _companyNameViewModel = new EditTextViewModelBase(){Text = ModifyEditTxt(Model.CompanyName),Hint = @"empty.text", UseZalvalixAppDefaultBackground = false};
            _companyContactViewModel = new EditTextViewModelBase(){Text = ModifyEditTxt(Model.CompanyContact), Hint = @"empty.text", UseZalvalixAppDefaultBackground = false};
            _createdDateViewModel = new TextViewViewModelBase(){Text = Model.CreatedDate};
            _createdByViewModel = new EditTextViewModelBase(){Text = ModifyEditTxt(Model.CreatedBy), Hint = @"empty.text", UseZalvalixAppDefaultBackground = false};
            _modifiedDateViewModel = new TextViewViewModelBase(){Text = Model.LastModifiedDate};
            _modifiedByViewModel = new EditTextViewModelBase(){Text = ModifyEditTxt(Model.LastModifiedBy), Hint = @"empty.text", UseZalvalixAppDefaultBackground = false};
            _fileSizeViewModel = new TextViewViewModelBase(){Text = Model.FileSize};
            _sketchPlansNumberViewModel = new TextViewViewModelBase(){Text = Model.DocumentCount};
            _sketchOnPhotoNumberViewModel = new TextViewViewModelBase(){Text = Model.SketchOnPhotoCount};

            // Reads Model.CallerType, so it works only after base.SetModel. A Document caller gets
            // "sketch.draw.button.document" and every other caller gets "work_manager.project".
            _uppToolbarItem.Text.TextId = GetUpTextResource;
        }

        /// <summary>
        /// Only the exact, case-sensitive text "empty" becomes "", so the hint shows instead.
        /// "Empty" or " empty" pass through unchanged, and null is returned as null.
        /// </summary>
        private string ModifyEditTxt(string modifyTxt)
        {
            if (modifyTxt != null && modifyTxt.Equals("empty"))
            {
                return "";
            }

            return modifyTxt;
        }

        /// <summary>
        /// Subscribes only when Model is set, and only for the six editable fields. SetModel must
        /// not run again between this and ReleaseBinding. Otherwise ReleaseBinding would remove the
        /// handlers from the new instances and leave the old ones subscribed.
        /// </summary>
        public override void SetupBinding()
        {
            base.SetupBinding();
            if (Model != null)
            {
                _projectDescriptionViewModel.TextChanged += OnProjectDescriptionChanged;
                _adressViewModel.TextChanged += OnAdressChanged;
                _companyNameViewModel.TextChanged += OnCompanyNameChanged;
                _companyContactViewModel.TextChanged += OnCompanyContactChanged;
                _createdByViewModel.TextChanged += OnCreatedByChanged;
                _modifiedByViewModel.TextChanged += OnModifiedByChanged;
            }
        }

        /// <summary>
        /// Removes exactly the handlers SetupBinding added, then lets the base class release its
        /// own bindings.
        /// </summary>
        public override void ReleaseBinding()
        {
            if (Model != null)
            {
                _projectDescriptionViewModel.TextChanged -= OnProjectDescriptionChanged;
                _adressViewModel.TextChanged -= OnAdressChanged;
                _companyNameViewModel.TextChanged -= OnCompanyNameChanged;
                _companyContactViewModel.TextChanged -= OnCompanyContactChanged;
                _createdByViewModel.TextChanged -= OnCreatedByChanged;
                _modifiedByViewModel.TextChanged -= OnModifiedByChanged;
            }

            base.ReleaseBinding();
        }

        /// <summary>
        /// Each handler copies the field's whole current text into the matching model property. A
        /// field the user never edits fires nothing. For example, a model value of "empty" shown as
        /// a blank field stays "empty" in the model when SaveChanges runs.
        /// </summary>
        private void OnProjectDescriptionChanged(object sender, EventArgs e)
        {
            Model.ProjectDescription = _projectDescriptionViewModel.Text;
        }

        private void OnAdressChanged(object sender, EventArgs e)
        {
            Model.Adress = _adressViewModel.Text;
        }

        private void OnCompanyNameChanged(object sender, EventArgs e)
        {
            Model.CompanyName = _companyNameViewModel.Text;
        }

        private void OnCompanyContactChanged(object sender, EventArgs e)
        {
            Model.CompanyContact = _companyContactViewModel.Text;
        }

        private void OnCreatedByChanged(object sender, EventArgs e)
        {
            Model.CreatedBy = _createdByViewModel.Text;
        }

        private void OnModifiedByChanged(object sender, EventArgs e)
        {
            Model.LastModifiedBy = _modifiedByViewModel.Text;
        }

        /// <summary>
        /// Needs Model to be set. It is read only from SetModel, after base.SetModel.
        /// </summary>
        private string GetUpTextResource
        {
            get
            {
                if (Model.CallerType == WorkManagerListType.Document)
                {
                    return "sketch.draw.button.document";
                }
                return "work_manager.project";
            }
        }
    }
}
