/*
 * Keeps one shared cursor over a sequence of onboarding dialogs for the current sketch type.
 * SetNavigationOnboardingViewModel loads the list and resets the index to -1, so the first
 * GetNextOnboardingViewModel returns item 0. Next and previous then move one step, and at the ends
 * they return null without moving. Each returned dialog is recorded as LastTakenOnboarding and has
 * its switch flag set, and OnboardingDialogViewModel reaches this instance to clear that record or
 * reset everything.
 */
using Zalvalix.DataModel.Common;
using Zalvatia.Framework.Logging;
using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs.Onboarding
{
    public class NavigationOnboardingViewModel : DialogViewModel
    {
        /// <summary>
        /// Sits one position before the first item, so the first forward step lands on index 0.
        /// </summary>
        private const int InitialIndexValue = -1;
        /// <summary>
        /// Created when the type is first used; the private constructor makes this the only
        /// instance.
        /// </summary>
        private static readonly NavigationOnboardingViewModel _instance = new NavigationOnboardingViewModel();

        private List<OnboardingDialogViewModel> onboardingDialogViewModels;

        private int _currentDialogIndex;

        #region Lifecycle
        private NavigationOnboardingViewModel()
        {
        }

        public static NavigationOnboardingViewModel Instance
        {
            get {
                return _instance;
            }
        }
        #endregion

        public SketchType CurrentType { get; private set; }
        public OnboardingDialogViewModel PresentedOnboardingDialog { get; set; } = null;

        public OnboardingDialogViewModel LastTakenOnboarding { get; set; } = null;

        /// <summary>
        /// Write-only, so callers can move the cursor directly; the next or previous call steps
        /// from whatever value was set.
        /// </summary>
        public int CurrentDialogIndex
        {
            set {
                this._currentDialogIndex = value;
            }
        }

        #region Public Methods

        public OnboardingDialogViewModel GetPreviousOnboardingViewModel()
        {
            OnboardingDialogViewModel currentDialog = null;
            // Stops at the first item: at index 0 or below, the index stays and null is returned.
            // From index 2, for example, this moves to 1.
            if (_currentDialogIndex > 0)
            {
                _currentDialogIndex--;
                currentDialog = onboardingDialogViewModels[_currentDialogIndex];
            }

            if (currentDialog != null)
            { 
                // The show-onboarding switch appears only on the first dialog, and never for
                // facade sketches.
                currentDialog.HaveToShowOnboardingSwitch = currentDialog.IsFirstOnboardingDialog && CurrentType != SketchType.SketchFacade;
                LastTakenOnboarding = currentDialog;
            }            
            return currentDialog;
        }

        public OnboardingDialogViewModel GetNextOnboardingViewModel()
        {
            OnboardingDialogViewModel currentDialog = null;
            // With three dialogs the index goes -1, 0, 1, 2. At 2 the test 2 < 2 fails, so null is
            // returned and the index stays.
            if (onboardingDialogViewModels != null && onboardingDialogViewModels.Count > 0 && _currentDialogIndex < onboardingDialogViewModels.Count - 1)
            {
                _currentDialogIndex++;
                currentDialog = onboardingDialogViewModels[_currentDialogIndex];
            }

            if (currentDialog != null)
            {
                currentDialog.HaveToShowOnboardingSwitch = currentDialog.IsFirstOnboardingDialog && CurrentType != SketchType.SketchFacade;
                LastTakenOnboarding = currentDialog;
            }
            return currentDialog;
        }

        public void SetNavigationOnboardingViewModel(List<OnboardingDialogViewModel> onboardingDialogs, SketchType currentSketchType)
        {
            onboardingDialogViewModels = onboardingDialogs;
            // Resetting here restarts navigation from the beginning, even if an earlier list was
            // only partly shown.
            this._currentDialogIndex = InitialIndexValue;
            this.CurrentType = currentSketchType;
        }

        public void ClearNavigationOnboardingViewModel()
        {
            // CurrentType and PresentedOnboardingDialog keep their values; only the list, the
            // cursor and the last-taken record are reset.
            onboardingDialogViewModels = null;
            this._currentDialogIndex = InitialIndexValue;
            LastTakenOnboarding = null;
        }

        public bool IsFacadeOrExcavation()
        {
            return CurrentType == SketchType.SketchFacade || CurrentType == SketchType.Excavation;
        }

        #endregion
    }
}
