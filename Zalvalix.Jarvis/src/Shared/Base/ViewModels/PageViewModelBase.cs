/*
 * Generic base for page view models that owns a toolbar view model, a sketch line property view
 * model and a page model. It turns page-model notifications into toasts or zip requests, which the
 * platform subclass handles. The subclass supplies the abstract factories and UI hooks; SetModel
 * and then SetupBinding attach handlers to the model, and OnDestroy detaches them. Onboarding
 * dialogs are kept as a step list in the shared NavigationOnboardingViewModel singleton and shown
 * one at a time through ShowOnboardingAction. PresentedOnboardingDialog and
 * ModuleOnboardingsAlreadyShown decide whether a step is re-shown, advanced or suppressed.
 */
using Zalvatia.Framework.Logging;
using Zalvalix.DataModel.ApplicationManagement;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics;
using Zalvalix.DataModel.ApplicationManagement.Module.Onboardings;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Onboarding;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using System;
using System.Collections.Generic;
using static Zalvalix.Jarvis.Shared.AppConfigurationData;

namespace Zalvalix.Jarvis.Shared.Base.ViewModels
{
    /// <summary>
    /// The type parameters tie together the toolbar, its item, image and text view models, the
    /// active toolbar and the line property view model, so the factories return matching types.
    /// </summary>
    public abstract class PageViewModelBase<T, TVMB, TIVM, IVM, TVM, AT, SVM> : ViewModelBase
        where T : class, IToolbarItemViewModelBase
        where TVMB : ToolbarViewModelBase<T, TIVM, IVM, TVM>
        where TIVM : ToolbarImageTextItemViewModelBase<IVM, TVM>
        where IVM : ImageViewViewModelBase
        where TVM : LocalizedTextViewViewModelBase
        where AT : ActiveToolbarViewModelBase<T, TVMB, TIVM, IVM, TVM>
        where SVM : SketchLinePropertyViewModel
    {
        /// <summary>
        /// This is taken from DistoApplication in the constructor after both factories have run, so
        /// it is still null inside CreateToolbarViewModel and CreateSketchLineViewModel.
        /// NotifyPlayInAppSound tolerates a null value.
        /// </summary>
        protected readonly ISoundsUtility SoundsUtility;

        private IPageModel _model;
        private AT _toolbar;
        private SVM _linePropertyViewModel;
        private EToolbarLocation _toolbarLocation;
        private DeviceOrientation _pageOrientation;

        /// <summary>
        /// Raised only by SendFirebaseEventWithLocationInApp, while SendFirebaseEvent is raised by
        /// NotifySendFirebaseEvent; with no subscriber, both calls do nothing.
        /// </summary>
        public event EventHandler<string> FirebaseEventWithLocationInApp;
        public event EventHandler<string> SendFirebaseEvent;
        public event EventHandler<MessageDialogViewModel> RequestMessageDialog;
        protected ILogger Logger { get; set; }
        public AppConfigurationData ConfigData => AppConfigManager.AppConfig.ConfigData;

        public IPageModel PageModel
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
            }
        }

        public AT Toolbar
        {
            get
            {
                return _toolbar;
            }

            set
            {
                _toolbar = value;
            }
        }

        public SVM LineProperty
        {
            get
            {
                return _linePropertyViewModel;
            }

            set
            {
                _linePropertyViewModel = value;
            }
        }

        /// <summary>
        /// Public, and returns the same DistoApplication instance as the protected TextLocalization
        /// in ViewModelBase, which it hides.
        /// </summary>
        public DataModel.Localization.ITextLocalization TextLocalization => DistoApplication.TextLocalization;

        public EToolbarLocation ToolbarLocation
        {
            get
            {
                return _toolbarLocation;
            }

            set
            {
                _toolbarLocation = value;
            }
        }

        public DeviceOrientation PageOrientation
        {
            get
            {
                return _pageOrientation;
            }

            set
            {
                _pageOrientation = value;
            }
        }

        public IUserReviewViewModelHelper ReviewHelper => DistoApplication.UserReviewHelper;

        /// <summary>
        /// Backed by the NavigationOnboardingViewModel singleton, so the presented dialog is shared
        /// by every page view model rather than stored per page.
        /// </summary>
        protected virtual OnboardingDialogViewModel PresentedOnboardingDialog
        {
            get => NavigationOnboardingViewModel.Instance.PresentedOnboardingDialog;
            set => NavigationOnboardingViewModel.Instance.PresentedOnboardingDialog = value;
        }

        public Action<OnboardingDialogViewModel> ShowOnboardingAction { get; set; }

        public virtual bool ModuleOnboardingsAlreadyShown { get; set; }

        public virtual bool IsP2PStarted { get; set; }

        public virtual void OnViewCreated() { }

        /// <summary>
        /// Onboarding steps are prepared on each resume, but only while the active module has an
        /// open document.
        /// </summary>
        public virtual void OnResume()
        {
            if (ActiveModule.HasActiveDocument)
            {
                InitOnboardingViewModel();
            }
        }

        public virtual void OnPause() { }

        public virtual void OnDestroy()
        {
            ReleaseBinding();
        }

        /// <summary>
        /// Call this after SetModel; calling it twice subscribes the handlers twice, and it does
        /// nothing while the model is null.
        /// </summary>
        public virtual void SetupBinding()
        {
            if (_model != null)
            {
                _model.UserInfoOccured += OnUserInfoOccured;
                _model.ZipFileRequest += CreateZipFile;
            }
        }

        /// <summary>
        /// Detaches only from the current _model, so release before SetModel replaces the model, or
        /// the old model keeps these handlers.
        /// </summary>
        public virtual void ReleaseBinding()
        {
            if (_model != null)
            {
                _model.UserInfoOccured -= OnUserInfoOccured;
                _model.ZipFileRequest -= CreateZipFile;
            }
        }

        /// <summary>
        /// By default this returns false without calling defaultBackPressAction; overrides decide
        /// whether to handle back themselves.
        /// </summary>
        public virtual bool HandleBackPress(Action defaultBackPressAction) => false;

        public void SendFirebaseEventWithLocationInApp(string firebaseEvent)
        {
            FirebaseEventWithLocationInApp?.Invoke(this, firebaseEvent);
        }

        public void NotifyPlayInAppSound(SoundsType type)
        {
            // The setting is read on every call, so toggling it takes effect immediately.
            if (DistoApplication.SettingsService.GetSettingBoolValue("settings.play_sounds"))
            {
                SoundsUtility?.PlaySound(type);
            }
        }

#region [abstract]
        protected abstract AT CreateToolbarViewModel();
        protected abstract SVM CreateSketchLineViewModel();
        protected abstract void ShowProgressDialog(Action action, string message);
        protected abstract void ShowToast(string message, bool isExportToast = false, bool isLongToast = false);
        protected abstract string GetFixedPath(string fullPath);
        protected abstract int GetImageId(string imageName);
        protected abstract void CreateZipFile(object sender, ZipFileArgs args);
#endregion

#region [virtual]
        /// <summary>
        /// Logger is set first so that factory overrides can log. The factories run before any
        /// derived constructor body, so they must not depend on state that body sets.
        /// </summary>
        public PageViewModelBase() : base()
        {
            Logger = LogManager.GetLogger(GetType());
            _toolbar = CreateToolbarViewModel();
            _linePropertyViewModel = CreateSketchLineViewModel();
            SoundsUtility = DistoApplication.SoundsUtility;
        }

        public virtual void SetModel(IPageModel model)
        {
            _model = model;
        }

        /// <summary>
        /// By default, leaving is approved at once; overrides can defer or skip the callback.
        /// </summary>
        public virtual void TryLeavePage(Action onCanLeaveApprovedAction, ActivationArgs args, System.Type newPage)
        {
            onCanLeaveApprovedAction?.Invoke();
        }

        public virtual void DidEnterBackgroundAction()
        {
        }

        public virtual void OnAppBecomeActive()
        {
        }

        protected void NotifySendFirebaseEvent(string eventStr)
        {
                SendFirebaseEvent?.Invoke(this, eventStr);
        }

        protected virtual void CreateNavigationOnboardingViewModel() { }

        protected virtual void SwitchStateChanged(bool newState) { }

        /// <summary>
        /// Builds one dialog view model per entry and marks its position: the first step gets the
        /// switch callback instead of a negative button, and every later step gets the negative
        /// button. With three entries, index 0 is first and index 2 is last; a single entry is both
        /// first and last and gets only the switch callback. The list replaces the singleton's
        /// steps for the active module's current sketch type.
        /// </summary>
        protected void CreateOnboardingsWithSteps(List<OnboardingData> onboardingData)
        {
            List<OnboardingDialogViewModel> loadedOnboardings = new List<OnboardingDialogViewModel>();
            for (int i = 0; i < onboardingData.Count; i++)
            {
                bool isFirstOnboarding = i == 0;
                bool isLastOnboarding = i == onboardingData.Count - 1;
                OnboardingData data = onboardingData[i];
                OnboardingDialogViewModel onboardingDialog = new OnboardingDialogViewModel
                {
                    TitleTextId = data.TitleKey,
                    DescriptionTextId = data.DescriptionKey,
                    ResourceImageId = GetImageId(data.ImageName),
                    PositiveBtnAction = OnboardingPositiveBtnAction,
                    CloseBtnAction = OnboardingCloseBtnAction,
                    IsFirstOnboardingDialog = isFirstOnboarding,
                    IsLastOnboardingDialog = isLastOnboarding
                };

                if (isFirstOnboarding)
                {
                    onboardingDialog.OnSwitchChangedAction = SwitchStateChanged;
                }
                else
                {
                    onboardingDialog.NegativeBtnAction = OnboardingNegativeBtnAction;
                }

                // MoreInfoTextId is left unset when the key is null or empty.
                if (!string.IsNullOrEmpty(data.AdditionalInfoKey))
                {
                    onboardingDialog.MoreInfoTextId = data.AdditionalInfoKey;
                }

                loadedOnboardings.Add(onboardingDialog);
            }

            NavigationOnboardingViewModel.Instance.SetNavigationOnboardingViewModel(loadedOnboardings, ActiveModule.CurrentSketchType);
        }

        protected void ShowLocalizedToast(string textId, bool isLongToast = false)
        {
            ShowToast(TextLocalization.GetLocalizedText(textId), false, isLongToast);
        }

        protected virtual void OnboardingPositiveBtnAction()
        {
            PresentedOnboardingDialog = null;
        }

        /// <summary>
        /// Resets the shown flag so a step can be presented again, even after the last step had set
        /// it.
        /// </summary>
        protected virtual void OnboardingNegativeBtnAction()
        {
            PresentedOnboardingDialog = null;
            ModuleOnboardingsAlreadyShown = false;
        }

        /// <summary>
        /// A dialog that is still presented takes priority over advancing, so the current step is
        /// shown again.
        /// </summary>
        protected void GetNextOnboardingAction()
        {
            GetOnboardingAction(PresentedOnboardingDialog != null ? PresentedOnboardingDialog : NavigationOnboardingViewModel.Instance.GetNextOnboardingViewModel());
        }

        /// <summary>
        /// The previous step is fetched, but GetOnboardingAction ignores it whenever a dialog is
        /// still presented.
        /// </summary>
        protected void GetPreviousOnboardingAction()
        {
            GetOnboardingAction(NavigationOnboardingViewModel.Instance.GetPreviousOnboardingViewModel());
        }

        /// <summary>
        /// Unlike the negative button, closing marks the module's onboarding as shown, so
        /// ShowOnboarding suppresses any further steps.
        /// </summary>
        protected virtual void OnboardingCloseBtnAction()
        {
            PresentedOnboardingDialog = null;
            ModuleOnboardingsAlreadyShown = true;
        }

        protected void ShowMessageDialog(MessageDialogViewModel messageDialog)
        {
            RequestMessageDialog?.Invoke(this, messageDialog);
        }
#endregion

#region [private]
        private void GetOnboardingAction(OnboardingDialogViewModel onboardingData)
        {
            // Without a view to show dialogs, nothing changes, including
            // PresentedOnboardingDialog.
            if (ShowOnboardingAction == null)
            {
                return;
            }

            if (PresentedOnboardingDialog != null)
            {
                ShowOnboardingAction?.Invoke(PresentedOnboardingDialog);
                return;
            }

            ShowOnboarding(onboardingData);
        }

        /// <summary>
        /// The step list is rebuilt only when the module's onboarding is not yet done and the
        /// singleton has no last taken step; otherwise existing progress is kept.
        /// </summary>
        private void InitOnboardingViewModel()
        {
            if (!ModuleOnboardingsAlreadyShown && NavigationOnboardingViewModel.Instance.LastTakenOnboarding == null)
            {
                NavigationOnboardingViewModel.Instance.ClearNavigationOnboardingViewModel();
                CreateNavigationOnboardingViewModel();
            }
        }

        /// <summary>
        /// Showing the last step sets ModuleOnboardingsAlreadyShown, so later calls show nothing. A
        /// null step or an already finished module leaves everything unchanged.
        /// </summary>
        private void ShowOnboarding(OnboardingDialogViewModel onboardingData)
        {
            if (onboardingData != null && !ModuleOnboardingsAlreadyShown)
            {
                ShowOnboardingAction?.Invoke(onboardingData);
                PresentedOnboardingDialog = onboardingData;
                ModuleOnboardingsAlreadyShown = onboardingData.IsLastOnboardingDialog;
            }
        }

        /// <summary>
        /// Non-localized messages are shown verbatim. Otherwise an empty message shows the text for
        /// Key alone, and a non-empty message is passed as the argument to Key's text. When
        /// IsExportInfo is set, the message first goes through GetFixedPath and is shown as an
        /// export toast. For example, Localize true, IsExportInfo true and a file path as Message
        /// give GetLocalizedText(Key, GetFixedPath(path)) with isExportToast true.
        /// </summary>
        private void OnUserInfoOccured(object sender, DataModel.ApplicationManagement.ApplicationData.UserInfoEventArgs e)
        {
            if (!e.Localize)
            {
                ShowToast(e.Message);
                return;
            }

            string message = e.IsExportInfo ? GetFixedPath(e.Message) : e.Message;

            if (string.IsNullOrEmpty(e.Message))
            {
                ShowToast(TextLocalization.GetLocalizedText(e.Key));
                return;
            }

            ShowToast(TextLocalization.GetLocalizedText(e.Key, message), e.IsExportInfo);
        }
#endregion
    }
}
