/*
 * Holds one onboarding dialog's content and button behaviour: text ids localized on each read, an
 * image resource id, actions for the positive, negative, close and dismiss cases, and flags giving
 * the dialog's place in its sequence. When not set explicitly, button texts are chosen from those
 * flags. The positive button and CloseOnboarding also clear the shared navigator's last-taken
 * dialog when this dialog is the final one, and ClearViewModel resets that navigator entirely.
 */
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Service.Settings;
using System;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs.Onboarding
{
    public class OnboardingDialogViewModel : DialogViewModel
    {
        private string _titleTextId;
        private string _descriptionTextId;
        private string _moreInfoTextId;
        /// <summary>
        /// Fixed id for the show-onboarding switch label; unlike the other ids, it cannot be
        /// changed.
        /// </summary>
        private readonly string _showOnboardingTextId = "onboarding.show_onboarding";
        private string _positiveBtnId;
        private string _negativeBtnId;
        private int _resourceImageId;
        private Action _positiveBtnAction;
        private Action _negativeBtnAction;
        private Action _closeBtnAction;
        private Action _onDismissedAction;
        public Action<bool> OnSwitchChangedAction { get; set; }

        public bool IsFirstOnboardingDialog { get; set; } = false;
        public bool IsLastOnboardingDialog { get; set; } = false;

        /// <summary>
        /// Set by NavigationOnboardingViewModel each time it hands out this dialog.
        /// </summary>
        public bool HaveToShowOnboardingSwitch { get; set; } = false;

        public bool IsKeyboardOnboarding { get; set; } = false;
        #region Public Text properties

        public string TitleText => TextLocalization.GetLocalizedText(_titleTextId);

        public string TitleTextId
        {
            get {
                return _titleTextId;
            }
            set {
                if (_titleTextId != value)
                {
                    _titleTextId = value;
                }
            }
        }

        public string DescriptionText => TextLocalization.GetLocalizedText(_descriptionTextId);

        public string DescriptionTextId
        {
            get {
                return _descriptionTextId;
            }
            set {
                if (_descriptionTextId != value)
                {
                    _descriptionTextId = value;

                }
            }
        }

        public string MoreInfoText => TextLocalization.GetLocalizedText(_moreInfoTextId);

        public string MoreInfoTextId
        {
            get {
                return _moreInfoTextId;
            }
            set {
                if (_moreInfoTextId != value)
                {
                    _moreInfoTextId = value;
                }
            }
        }

        #region More Info Popup Card
        public string ShowOnboardingText => TextLocalization.GetLocalizedText(_showOnboardingTextId);

        public string ShowOnboardingTextId => _showOnboardingTextId;
        #endregion
        public string PositiveBtnText
        {
            get {
                if (_positiveBtnId == null)
                {
                    // Chosen only while no id is stored: keyboard onboarding comes first, then the
                    // last dialog, and otherwise next. Once chosen the id is kept, so flag changes
                    // after the first read no longer affect it.
                    _positiveBtnId = this.IsKeyboardOnboarding ? "keyboard_onboarding_button" : this.IsLastOnboardingDialog ? "onboarding.button.lets_go" : "onboarding.button.next";
                }
                return TextLocalization.GetLocalizedText(_positiveBtnId);
            }
            set {
                _positiveBtnId = value;
            }
        }

        public string NegativeBtnText
        {
            get {
                // Recomputed on every read from whether CloseBtnAction is set: back when it is
                // set, cancel otherwise. This replaces any id stored through the setter.
                _negativeBtnId = CloseBtnAction != null ? "onboarding.button.back" : "onboarding.button.cancel";
                return TextLocalization.GetLocalizedText(_negativeBtnId);
            }
            set {
                _negativeBtnId = value;
            }
        }
        #endregion

        public event EventHandler CloseOnboardingEvent;

        #region Public Properties

        public int ResourceImageId
        {
            get {
                return _resourceImageId;
            }
            set {
                if (_resourceImageId != value)
                {
                    _resourceImageId = value;
                }
            }
        }

        public Action PositiveBtnAction
        {
            get {
                return _positiveBtnAction;
            }
            set {
                if (_positiveBtnAction != value)
                {
                    _positiveBtnAction = value;
                }
            }
        }

        public Action CloseBtnAction
        {
            get {
                return _closeBtnAction;
            }
            set {
                if (_closeBtnAction != value)
                {
                    _closeBtnAction = value;
                }
            }
        }

        public Action NegativeBtnAction
        {
            get {
                return _negativeBtnAction;
            }
            set {
                if (_negativeBtnAction != value)
                {
                    _negativeBtnAction = value;
                }
            }
        }
        public Action OnDismissedAction
        {
            get {
                return _onDismissedAction;
            }
            set {
                if (_onDismissedAction != value)
                {
                    _onDismissedAction = value;
                }
            }
        }

        public void OnDismiss()
        {
            // Does nothing when no dismiss action was given.
            OnDismissedAction?.Invoke();
        }

        #endregion
        #region Public Methods

        private void ClearLastOnboardingDialog()
        {
            // Only the last dialog clears the record, so after an earlier dialog it stays set.
            if (IsLastOnboardingDialog)
            {
                NavigationOnboardingViewModel.Instance.LastTakenOnboarding = null;
            }
        }

        public void NotifyPositiveButtonAction()
        {
            // The action runs first; if it throws, the record is not cleared.
            PositiveBtnAction?.Invoke();
            ClearLastOnboardingDialog();
        }

        public void CloseOnboarding()
        {
            // Handlers run before the record is cleared.
            CloseOnboardingEvent?.Invoke(this, EventArgs.Empty);
            ClearLastOnboardingDialog();
        }

        public void ClearViewModel()
        {
            // Resets the shared navigator's list, cursor and last-taken record, which affects
            // every dialog in the sequence.
            NavigationOnboardingViewModel.Instance.ClearNavigationOnboardingViewModel();
        }
        #endregion
    }
}
