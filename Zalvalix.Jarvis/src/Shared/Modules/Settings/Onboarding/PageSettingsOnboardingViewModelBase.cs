/*
 * Backs the onboarding settings page. It builds a toolbar with a done button and a full-width
 * title. It then exposes a localized label and a boolean for each onboarding screen it lists, and
 * each boolean reads and writes the page model directly, so this class keeps no copy of the
 * setting. The properties read this.Model, so the page model has to be in place before the view
 * uses them.
 */
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Zalvalix.Jarvis.Shared.Modules.Settings.Onboarding
{
    public abstract class PageSettingsOnboardingViewModelBase : PageViewModel<PageSettingsOnboardingModel>
    {
        /// <summary>
        /// The toolbar is built during construction, so the done button comes from the derived
        /// override before any derived constructor body has run. The done button gets position 1
        /// and the title gets position 2.
        /// </summary>
        public PageSettingsOnboardingViewModelBase()
        {
            ToolbarViewModel toolbarVm = new ToolbarViewModel();
            toolbarVm.AddLeftItem(GetDoneButtonViewModel(1,"settings.settings"));
            toolbarVm.AddLeftItem(new ToolbarTextItemViewModelBase(2, "settings.onboarding")
            {
                IsFullWidth = true
            });
            this.Toolbar.SetViewModel(toolbarVm);
        }

        /// <summary>
        /// This is called from the base constructor, so an implementation must not depend on state
        /// that its own class sets in its constructor.
        /// </summary>
        protected abstract ToolbarImageTextItemViewModel GetDoneButtonViewModel(int position, string text);

        /// <summary>
        /// Resolved through TextLocalization on every read instead of being cached in a field.
        /// </summary>
        public string OnboardingMeasurPlanString => this.TextLocalization.GetLocalizedText("settings.onboarding.measure_plan");
        
        /// <summary>
        /// A pass-through to the model: a write goes straight into PageSettingsOnboardingModel, and
        /// no change notification is raised in this class.
        /// </summary>
        public bool ShouldShowOnboardingMeasurePlan
        {
            get => this.Model.ShouldShowOnboardingMeasurePlan;
            set => this.Model.ShouldShowOnboardingMeasurePlan = value;
        }
        
        public string OnboardingSmartRoomString => this.TextLocalization.GetLocalizedText("settings.onboarding.smart_room");

        
        public bool ShouldShowOnboardingSmartRoom
        {
            get => this.Model.ShouldShowOnboardingSmartRoom;
            set => this.Model.ShouldShowOnboardingSmartRoom = value;
        }
        
        public string OnboardingSketchOnPhotoString => this.TextLocalization.GetLocalizedText("settings.onboarding.sketch_on_photo");

        
        public bool ShouldShowOnboardingSketchOnPhoto
        {
            get => this.Model.ShouldShowOnboardingSketchOnPhoto;
            set => this.Model.ShouldShowOnboardingSketchOnPhoto = value;
        }

        public string OnboardingSketchPlanString => this.TextLocalization.GetLocalizedText("settings.onboarding.sketch_plan");
        
        public bool ShouldShowOnboardingSketchPlan
        {
            get => this.Model.ShouldShowOnboardingSketchPlan;
            set => this.Model.ShouldShowOnboardingSketchPlan = value;
        }

        public string OnboardingMeasure3DString => this.TextLocalization.GetLocalizedText("settings.onboarding.measure_3d");

        public bool ShouldShowOnboardingMeasure3D
        {
            get => this.Model.ShouldShowOnboardingMeasure3D;
            set => this.Model.ShouldShowOnboardingMeasure3D = value;
        }
        
        public string OnboardingStartScreenString => this.TextLocalization.GetLocalizedText("settings.onboarding.start_screen");

        public string OnboardingWhatsNewScreenString => this.TextLocalization.GetLocalizedText("settings.onboarding.whats_new_screen");

        public bool ShouldShowOnboardingStartScreen
        {
            get => this.Model.ShouldShowOnboardingStartScreen;
            set => this.Model.ShouldShowOnboardingStartScreen = value;
        }

        public bool ShouldShowOnboardingWhatsNewScreen
        {
            get => this.Model.ShouldShowOnboardingWhatsNewScreen;
            set => this.Model.ShouldShowOnboardingWhatsNewScreen = value;
        }

        /// <summary>
        /// The license agreement flag follows the same pass-through pattern, but unlike the screens
        /// above it has no label property here.
        /// </summary>
        public bool ShouldShowLicenseAgreementScreen
        {
            get => this.Model.ShouldShowLicenseAgreementScreen;
            set => this.Model.ShouldShowLicenseAgreementScreen = value;
        }
    }
}
