/*
 * Backs a dialog that edits one measurement value. It holds the done, cancel and remove callbacks,
 * localizes the title and button texts from their ids, and checks the edited text against a range
 * validator. It can also relay readings from a measuring device: StartDistoService attaches three
 * handlers to the devices service and StopDistoService detaches them. While the handlers are
 * attached, distances arrive as formatted length strings, disconnections and errors are raised
 * again as this view model's own events, and every connection change plays a sound. Only the
 * constructors that take a devices service set one, so with the first constructor both methods do
 * nothing.
 */
using StringEnum = Zalvalix.DataModel.ApplicationManagement.StringEnum;
using System;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.AppController.Validators;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.ApplicationManagement;


namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class DialogEditMeasurementViewModel : DialogViewModel
    {
        #region Private fields

        /// <summary>
        /// Unit used only for LengthUnitText; distances coming from the device are always formatted
        /// as MeasureType.Length, whatever this is.
        /// </summary>
        readonly MeasureType _unitType;
        readonly Action _doneAction;
        readonly Action _cancelAction;
        readonly Action _removeAction;
        readonly string _titleTextId;
        readonly string _defaultValueString;
        readonly IValidator _rangeValidator;
        readonly string _doneButtonTextId;
        readonly string _cancelButtonTextId;
        readonly string _removeButtonTextId;
        readonly bool _shouldMeasureWithDisto;
        readonly EditTextViewModelBase _editTextViewModel;
        /// <summary>
        /// Null unless a constructor that takes a devices service set it; Start and Stop check it
        /// before touching any event.
        /// </summary>
        IDevicesService? _devicesService;
        
        #endregion

        #region Events

        /// <summary>
        /// Raised only when the connection changes to disconnected, never on connect.
        /// </summary>
        public event EventHandler? OnDistoDisconnected;
        public event EventHandler<WrappedErrorEventArgs>? OnDistoError;
        /// <summary>
        /// Carries the distance already converted and formatted as text, not the raw meters.
        /// </summary>
        public event EventHandler<string>? OnDistoDistanceReceived;

        #endregion

        #region Events handler

        public Action? OnDismissAction { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The default value string is read from rangeValidator.GetDefaultValue() here, so a null
        /// validator throws before any field after it is set.
        /// </summary>
        public DialogEditMeasurementViewModel(
            Action doneAction, Action cancelAction, Action removeAction,
            string titleTextId, MeasureType unitType, IValidator rangeValidator,
            string doneButtonTextId, string cancelButtonTextId, string removeButtonTextId,
            EditTextViewModelBase editTextViewModel, bool shouldMeasureWithDisto = false)
        {
            _doneAction = doneAction;
            _cancelAction = cancelAction;
            _removeAction = removeAction;
            _titleTextId = titleTextId;
            _defaultValueString = rangeValidator.GetDefaultValue();
            _rangeValidator = rangeValidator;
            _doneButtonTextId = doneButtonTextId;
            _cancelButtonTextId = cancelButtonTextId;
            _editTextViewModel = editTextViewModel;
            _unitType = unitType;
            _removeButtonTextId = removeButtonTextId;
            _shouldMeasureWithDisto = shouldMeasureWithDisto;
        }

        /// <summary>
        /// Uses a new DefaultValidator for range checks and the default value, then stores the
        /// devices service once the chained constructor has run.
        /// </summary>
        public DialogEditMeasurementViewModel(
            Action doneAction, Action cancelAction, Action removeAction,
            string titleTextId, string defaultValue, MeasureType unitType,
            string doneButtonTextId, string cancelButtonTextId, string removeButtonTextId,
            EditTextViewModelBase editTextViewModel, IDevicesService devicesService, bool shouldMeasureWithDisto = false) :
            this(doneAction, cancelAction, removeAction, titleTextId, unitType, new DefaultValidator(), doneButtonTextId, cancelButtonTextId, removeButtonTextId,
                editTextViewModel, shouldMeasureWithDisto)
        {
            _devicesService = devicesService;
        }

        /// <summary>
        /// Same as the overload above, but the caller supplies the validator for range checks and
        /// the default value.
        /// </summary>
        public DialogEditMeasurementViewModel(
            Action doneAction, Action cancelAction, Action removeAction,
            string titleTextId, string defaultValue, MeasureType unitType, IValidator rangeValidator,
            string doneButtonTextId, string cancelButtonTextId, string removeButtonTextId,
            EditTextViewModelBase editTextViewModel, IDevicesService devicesService, bool shouldMeasureWithDisto = false) :
            this(doneAction, cancelAction, removeAction, titleTextId, unitType, rangeValidator,  doneButtonTextId, cancelButtonTextId, removeButtonTextId,
                editTextViewModel, shouldMeasureWithDisto)
        {
            _devicesService = devicesService;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Each call adds one more subscription to each of the three events, so pair every call
        /// with one StopDistoService; a second Start without a Stop makes each reading arrive
        /// twice.
        /// </summary>
        public void StartDistoService()
        {
            if (_devicesService != null)
            {
                _devicesService.ConnectionStateChanged += OnConnectionChanged;
                _devicesService.DistanceReceived += OnDistanceReceived;
                _devicesService.ErrorHandled += OnError;
            }
        }

        /// <summary>
        /// Raises the service's error again with this view model as sender, passing the same event
        /// args on.
        /// </summary>
        void OnError(object? sender, WrappedErrorEventArgs e)
        {
            OnDistoError?.Invoke(this, e);
        }

        /// <summary>
        /// The distance is formatted in the selected length unit (MeasureType.Length). The sound
        /// plays before listeners get the text.
        /// </summary>
        void OnDistanceReceived(object? sender, DistanceEventArgs e)
        {
            var strDistance = NumberLocalization.ConvertAndFormat(e.DistanceInMeters, MeasureType.Length, false);

            SoundsUtility?.PlaySound(StringEnum.SoundsType.MeasureTransfer);

            OnDistoDistanceReceived?.Invoke(this, strDistance);
        }

        void OnConnectionChanged(object? sender, ConnectionStateChangedEventArgs e)
        {
            bool connected = e.IsConnected;

            // Plays the connect or disconnect sound on every state change; the null-conditional
            // call skips the sound when no sounds utility is available.
            SoundsUtility?.PlaySound(connected ? StringEnum.SoundsType.DeviceConnectionStateChanged : StringEnum.SoundsType.DeviceDisconnectionStateChanged);

            if (!connected)
            {
                OnDistoDisconnected?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removes the same three handlers that Start added; while they stay attached, the
        /// service's events keep a reference to this view model.
        /// </summary>
        public void StopDistoService()
        {
            if (_devicesService != null)
            {
                _devicesService.ConnectionStateChanged -= OnConnectionChanged;
                _devicesService.DistanceReceived -= OnDistanceReceived;
                _devicesService.ErrorHandled -= OnError;
            }
        }

        #endregion

        #region Public properties
        public string DistoDisconnectMsg => TextLocalization.GetLocalizedText("edit_measurement.disto_disconnected");

        public string TitleText => TextLocalization.GetLocalizedText(_titleTextId);

        public string LengthUnitText => NumberLocalization.GetUnit(_unitType);
        
        public bool ShouldMeasureWithDisto => _shouldMeasureWithDisto;

        /// <summary>
        /// Action that finish this dialog with the new value inputed.
        /// </summary>
        public Action DoneAction => _doneAction;

        /// <summary>
        /// False when no validator is set; otherwise the validator judges the edit view model's
        /// current text, which is read again on each access.
        /// </summary>
        public bool IsInRange => _rangeValidator != null && _rangeValidator.IsValidInput(_editTextViewModel.Text);

        /// <summary>
        /// Action that dismiss this dialog.
        /// </summary>
        public Action CancelAction => _cancelAction;

        /// <summary>
        /// Action that finish this dialog with the original value inputed.
        /// </summary>
        public Action RemoveAction => _removeAction;

        /// <summary>
        /// Taken from the validator when the dialog is built; later edits to the text do not change
        /// it.
        /// </summary>
        public string DefaultValueString => _defaultValueString;

        public string DoneButtonText => TextLocalization.GetLocalizedText(_doneButtonTextId);
        public string CancelButtonText => TextLocalization.GetLocalizedText(_cancelButtonTextId);
        public string RemoveButtonText => TextLocalization.GetLocalizedText(_removeButtonTextId);
        /// <summary>
        /// Remove is offered only when a default value exists; a validator returning null or an
        /// empty string hides the button.
        /// </summary>
        public bool RemoveButtonVisible => !string.IsNullOrEmpty(_defaultValueString);

        public EditTextViewModelBase EditTextViewModel => _editTextViewModel;

        #endregion

        /// <summary>
        /// Looks up the text for keyId, passing message to the localization lookup along with it.
        /// </summary>
        public string ErrorText( string keyId, string message)
        {
            return TextLocalization.GetLocalizedText(keyId, message);
        }
    }
}
