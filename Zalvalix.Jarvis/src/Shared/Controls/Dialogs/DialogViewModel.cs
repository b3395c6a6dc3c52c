/*
 * Base for these dialog view models: it stores a dialog type, a name and a locked orientation,
 * exposes the application's sounds utility, and lets code close the dialog through DismissDialog,
 * which raises DismissDialogEvent.
 */
using System;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Utility;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class DialogViewModel : ViewModelBase
    {
        #region Private fields
        private EDialogType _dialogType;
        private string _name;
        DeviceOrientation _lockedOrientation;

        #endregion

        #region Events

        public event EventHandler DismissDialogEvent;

        #endregion

        #region Constructors

        public DialogViewModel()
        {
            // New dialogs are popups unless a caller sets DialogType afterwards.
            _dialogType = EDialogType.Popup;
        }

        #endregion

        #region Public properties

        public EDialogType DialogType
        {
            get
            {
                return _dialogType;
            }
            set
            {
                _dialogType = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public DeviceOrientation LockedOrientation
        {
            get => _lockedOrientation;
            set => _lockedOrientation = value;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Read from DistoApplication on each access, not stored in this object.
        /// </summary>
        public ISoundsUtility SoundsUtility => DistoApplication.SoundsUtility;

        /// <summary>
        /// With no subscriber the event is null and nothing happens, so whoever shows the dialog
        /// must listen to this event for the dialog to close.
        /// </summary>
        public void DismissDialog()
        {
            DismissDialogEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
