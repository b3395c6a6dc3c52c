/*
 * Backs a dialog for editing a text value. It keeps the done and cancel callbacks, localizes the
 * title, description and button texts from their ids, and judges the input by asking both an
 * IValidator and the edit text view model. The shortest constructor does the work. The other two
 * chain to it and then either store a devices service or replace the validator's default value
 * with an explicit one.
 */
using System;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.Service.AppController.Validators;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class DialogEditTextViewModel : DialogViewModel
    {
        #region Constructors

        /// <summary>
        /// The default value is taken from validator.GetDefaultValue(), so validator must not be
        /// null; DevicesService stays null with this overload.
        /// </summary>
        public DialogEditTextViewModel(Action doneAction, Action cancelAction, IValidator validator,
            string titleTextId, string descriptionTextId, string doneButtonTextId, string cancelButtonTextId, EditTextViewModelBase editTextViewModel)
        {
            _doneAction = doneAction;
            _cancelAction = cancelAction;
            _validator = validator;
            _titleTextId = titleTextId;
            _descriptionTextId = descriptionTextId;
            _defaultValueString = validator.GetDefaultValue();
            _doneButtonTextId = doneButtonTextId;
            _cancelButtonTextId = cancelButtonTextId;
            _editTextViewModel = editTextViewModel;
        }

        public DialogEditTextViewModel(Action doneAction, Action cancelAction, IValidator validator,
                                       string titleTextId, string descriptionTextId, string doneButtonTextId,
                                       string cancelButtonTextId, EditTextViewModelBase editTextViewModel, IDevicesService deviceService) :
            this(doneAction, cancelAction, validator, titleTextId, descriptionTextId, doneButtonTextId,
                 cancelButtonTextId, editTextViewModel)
        {
            DevicesService = deviceService;
        }

        /// <summary>
        /// The chained constructor runs first, so the validator's default is read and then
        /// overwritten by defaultValueString, which wins even when it is null.
        /// </summary>
        public DialogEditTextViewModel(Action doneAction, Action cancelAction, IValidator validator,
            string titleTextId, string descriptionTextId, string doneButtonTextId, string cancelButtonTextId,
            EditTextViewModelBase editTextViewModel, string defaultValueString) : this (doneAction, cancelAction, validator,
            titleTextId, descriptionTextId, doneButtonTextId, cancelButtonTextId, editTextViewModel)
        {
            _defaultValueString = defaultValueString;
        }

        #endregion

        #region Public properties

        public Action? DoneAction => _doneAction;

        public Action? CancelAction => _cancelAction;

        public string TitleText => TextLocalization.GetLocalizedText(_titleTextId);

        public string DescriptionText => TextLocalization.GetLocalizedText(_descriptionTextId);

        public string DoneButtonText => TextLocalization.GetLocalizedText(_doneButtonTextId);

        public string CancelButtonText => TextLocalization.GetLocalizedText(_cancelButtonTextId);

        public EditTextViewModelBase EditTextViewModel
        {
            get => _editTextViewModel;
        }

        /// <summary>
        /// Computed again on each read from the current text, so it always reflects the latest
        /// input.
        /// </summary>
        public bool IsValidInput => IsThereValidInput();

        public string DefaultValueString
        {
            get
            {
                return _defaultValueString;
            }
        }

        #endregion

        public IValidator? TextValidator
        {
            get
            {
                return _validator;
            }
        }

        /// <summary>
        /// Both checks must pass; because &amp;&amp; stops early, the edit view model's own check
        /// is skipped when the validator already rejects the text.
        /// </summary>
        bool IsThereValidInput()
        {
            return _validator.IsValidInput(_editTextViewModel.Text) && _editTextViewModel.IsValidInput();
        }

        #region Private fields

        readonly Action? _doneAction;
        readonly Action? _cancelAction;
        readonly IValidator? _validator;

        readonly string _titleTextId;
        readonly string _descriptionTextId;

        readonly string _doneButtonTextId;
        readonly string _cancelButtonTextId;
        /// <summary>
        /// Set from the validator, then replaced when the overload with an explicit default value
        /// is used.
        /// </summary>
        string _defaultValueString;
        readonly EditTextViewModelBase _editTextViewModel;
        #endregion

        /// <summary>
        /// Set only by the overload that takes a devices service; null otherwise.
        /// </summary>
        public IDevicesService? DevicesService { get; private set; }
    }
}
