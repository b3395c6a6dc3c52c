/*
 * Shows the settings overview as a list of rows, each a tappable layout paired with a text preview
 * bound to a preview view model from the page view model. OnViewCreated looks up the rows, binds
 * the previews and hides the rows that the configuration or the view model rule out. OnResume
 * subscribes the click handlers and the reset-dialog event, and OnPause removes them, so the
 * fragment reacts only while it is in the foreground. Each click logs an analytics event through
 * LogFirebaseEvent, and most clicks then ask the view model to open the matching selection page.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.Overview
{
    public class SettingsOverviewFragment : PageFragment<PageSettingsOverviewViewModel>
    {
        #region fields

        /// <summary>
        /// The rows are kept in fields because SetupBinding and ReleaseBinding must add and remove
        /// the same handlers on the same view instances.
        /// </summary>
        private LinearLayout _user;
        private CustomTextView _userPreview;

        private LinearLayout _unit;
        private CustomTextView _unitPreview;

        /// <summary>
        /// The draw settings row, its preview and the divider under it. OnViewCreated hides the row
        /// and the divider together.
        /// </summary>
        private LinearLayout _drawSettings;
        private CustomTextView _drawSettingsPreview;
        private View _drawSettingsDivider;

        private LinearLayout _language;
        private CustomTextView _languagePreview;

        private LinearLayout _sketch;
        private CustomTextView _sketchPreview;

        private LinearLayout _accessories;
        private CustomTextView _accessoriesPreview;


        private LinearLayout _sensors;
        private CustomTextView _sensorsPreview;

        private LinearLayout _regulatory;
        private CustomTextView _regulatoryPreview;
        private CustomTextView _servicePreview;

        private LinearLayout _onboardingSettings;
        private CustomTextView _onboardingSettingsPreview;

        private LinearLayout _soundsSettings;
        private CustomTextView _soundsSettingsPreview;
        #endregion

        #region methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.settings_overview_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _user = view.FindViewById<LinearLayout>(Resource.Id.settings_user);
            _userPreview = view.FindViewById<CustomTextView>(Resource.Id.settings_user_preview);
            _userPreview.SetViewModel(ViewModel.UserPreviewViewModel);

            _unit = view.FindViewById<LinearLayout>(Resource.Id.settings_unit);
            _unitPreview = view.FindViewById<CustomTextView>(Resource.Id.settings_unit_preview);
            _unitPreview.SetViewModel(ViewModel.UnitPreviewViewModel);

            // The draw settings row uses the settings_sketch ids, and its clicks go to
            // OnSketchViewClicked, which opens the sketch selection.
            _drawSettings = view.FindViewById<LinearLayout>(Resource.Id.settings_sketch);
            _drawSettingsPreview = view.FindViewById<CustomTextView>(Resource.Id.settings_sketch_preview);
            _drawSettingsDivider = view.FindViewById<View>(Resource.Id.draw_settings_divider);
            _drawSettingsPreview.SetViewModel(ViewModel.DrawSettingsPreviewViewModel);

            // The row and its divider are hidden only when both sketch features are off. For
            // example, photo sketch on and plan sketch off keeps the row visible. Gone also
            // removes both from the layout, so no blank gap or doubled divider is left.
            if (!ViewModel.ConfigData.IsSketchOnPhotoVisible && !ViewModel.ConfigData.IsSketchPlanVisible)
            {
                _drawSettings.Visibility = ViewStates.Gone;
                _drawSettingsDivider.Visibility = ViewStates.Gone;
            }

            _language = view.FindViewById<LinearLayout>(Resource.Id.settings_language);
            _languagePreview = view.FindViewById<CustomTextView>(Resource.Id.settings_language_preview);
            _languagePreview.SetViewModel(ViewModel.LanguagePreviewViewModel);

            // Stored as _sketch, this row uses the settings_photo ids and shows
            // SketchPreviewViewModel.
            _sketch = view.FindViewById<LinearLayout>(Resource.Id.settings_photo);
            _sketchPreview = view.FindViewById<CustomTextView>(Resource.Id.settings_photo_preview);
            _sketchPreview.SetViewModel(ViewModel.SketchPreviewViewModel);

            _accessories = view.FindViewById<LinearLayout>(Resource.Id.settings_accessories);
            _accessoriesPreview = view.FindViewById<CustomTextView>(Resource.Id.settings_accessories_preview);
            _accessoriesPreview.SetViewModel(ViewModel.AccessoriesPreviewViewModel);

            _sensors = view.FindViewById<LinearLayout>(Resource.Id.settings_sensors);
            _sensorsPreview = view.FindViewById<CustomTextView>(Resource.Id.settings_sensors_preview);
            _sensorsPreview.SetViewModel(ViewModel.SensorsPreviewViewModel);

            _regulatory = view.FindViewById<LinearLayout>(Resource.Id.settings_regulatory);
            _regulatoryPreview = view.FindViewById<CustomTextView>(Resource.Id.settings_regulatory_preview);
            _regulatoryPreview.SetViewModel(ViewModel.RegulatoryPreviewViewModel);

            _onboardingSettings = view.FindViewById<LinearLayout>(Resource.Id.settings_onboarding);
            _onboardingSettingsPreview = view.FindViewById<CustomTextView>(Resource.Id.settings_onboarding_preview);
            _onboardingSettingsPreview.SetViewModel(ViewModel.OnboardingPreviewViewModel);
            // The onboarding row is hidden when the view model says help settings should not be
            // offered. Its click handler is still attached, but a view that is Gone receives no
            // taps.
            if (!ViewModel.ShouldDisplayHelpSettingsSelection())
            {
                _onboardingSettings.Visibility = ViewStates.Gone;
            }

            _soundsSettings = view.FindViewById<LinearLayout>(Resource.Id.settings_sounds);
            _soundsSettingsPreview = view.FindViewById<CustomTextView>(Resource.Id.settings_sounds_preview);
            _soundsSettingsPreview.SetViewModel(ViewModel.SoundsPreviewViewModel);
        }

        public override void OnResume()
        {
            base.OnResume();

            // This call is paired with ReleaseBinding in OnPause, so each resume adds exactly one
            // subscription per event. Without that pairing, a pause and resume cycle would make
            // every handler fire twice.
            SetupBinding();
        }

        public override void OnPause()
        {
            // Handlers are removed before base.OnPause, so no row click or reset request reaches
            // this fragment once it starts pausing.
            ReleaseBinding();

            base.OnPause();
        }


        private void OnShowResetDialog(object sender, YesNoDialogViewModel vm)
        {
            // The tag checked here is the same tag used in Show below, so a second reset request
            // is ignored while a reset dialog is still open. The analytics event is logged only
            // when a dialog is actually shown.
            if (AppContext.IsDialogVisible("dialog.yes_no"))
            {
                return;
            }

            LogFirebaseEvent("ResetSettings");
            // The dialog is built from the view model carried by the event and is shown under the
            // tag that the guard above checks.
            CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(vm).Show(FragmentManager, "dialog.yes_no");
        }
        
        private void SetupBinding()
        {
            _user.Click += OnUserViewClicked;
            _unit.Click += OnUnitViewClicked;
            _language.Click += OnLanguageViewClicked;
            _drawSettings.Click += OnSketchViewClicked;
            _accessories.Click += OnAccessoriesViewClicked;
            _sensors.Click += OnSensorsViewClicked;
            _regulatory.Click += OnRegulatoryViewClicked;
            _onboardingSettings.Click += OnboadringViewClicked;
            _soundsSettings.Click += OnSoundsViewClicked;

            // Only the reset-event subscription is guarded. The row clicks above are attached even
            // when there is no view model, although their handlers call it.
            if (ViewModel != null)
            {
                ViewModel.ShowResetDialog += OnShowResetDialog;
            }
        }

        private void ReleaseBinding() 
        {
            _user.Click -= OnUserViewClicked;
            _unit.Click -= OnUnitViewClicked;
            _language.Click -= OnLanguageViewClicked;
            _drawSettings.Click -= OnSketchViewClicked;
            _accessories.Click -= OnAccessoriesViewClicked;
            _sensors.Click -= OnSensorsViewClicked;
            _regulatory.Click -= OnRegulatoryViewClicked;
            _onboardingSettings.Click -= OnboadringViewClicked;
            _soundsSettings.Click -= OnSoundsViewClicked;

            if (ViewModel != null)
            {
                ViewModel.ShowResetDialog -= OnShowResetDialog;
            }
        }

        
        /// <summary>
        /// Each handler logs its analytics event before asking the view model to navigate, so the
        /// event is recorded even if the navigation call then throws.
        /// </summary>
        private void OnUserViewClicked(object sender, System.EventArgs eventArgs)
        {
            LogFirebaseEvent("UserSettings");
            ViewModel.ShowUserSelection();
        }

        private void OnUnitViewClicked(object sender, System.EventArgs eventArgs)
        {
            LogFirebaseEvent("UnitSettings");
            ViewModel.ShowUnitSelection();
        }

        private void OnLanguageViewClicked(object sender, System.EventArgs eventArgs)
        {
            LogFirebaseEvent("LanguageSettings");
            ViewModel.ShowLanguageSelection();
        }

        private void OnSketchViewClicked(object sender, System.EventArgs e)
        {
            LogFirebaseEvent("DrawSettings");
            ViewModel.ShowSketchSelection();
        }

        private void OnAccessoriesViewClicked(object sender, System.EventArgs e)
        {
            LogFirebaseEvent("AccessoriesSettings");
            ViewModel.ShowAccessoriesSelection();
        }

        private void OnRegulatoryViewClicked(object sender, System.EventArgs e)
        {
            LogFirebaseEvent("UserRegulatory");
        }
        private void OnSensorsViewClicked(object sender, System.EventArgs e)
        {
            LogFirebaseEvent("SensorsSettings");
        }

        /// <summary>
        /// The onboarding row can be clicked only when ShouldDisplayHelpSettingsSelection returned
        /// true while the view was being created.
        /// </summary>
        private void OnboadringViewClicked(object sender, System.EventArgs e)
        {
            LogFirebaseEvent("OnboardingSettings");
            ViewModel.ShowOnboardingSelection();
        }

        private void OnSoundsViewClicked(object sender, System.EventArgs e)
        {
            LogFirebaseEvent("SoundsSettings");
            ViewModel.ShowSoundsSelection();
        }
        
        #endregion
    }
}
